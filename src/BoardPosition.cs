/// <summary>
/// Mutable grid coordinate with value equality. Equals matches any BoardPosition with the same x
/// and y. GetHashCode computes (269*47 + x)*47 + y, so equal positions share a hash. Changing x or
/// y while the object is a dictionary key breaks later lookups. ToString2 gives the compact {x,y}
/// form.
/// </summary>
public class BoardPosition 
{
    public int x, y;

    public BoardPosition()
    {

    }

    public BoardPosition(int aX, int aY)
    {
        x = aX;
        y = aY;
    }

    public override bool Equals(object aPos)
    {
        if (aPos == null)
        {
            return false;
        }

        BoardPosition l_Pos = aPos as BoardPosition;
        return (l_Pos != null && x == l_Pos.x && y == l_Pos.y);
    }

    public override int GetHashCode()
    {
        int hash = 269;
        hash = (hash * 47) + x.GetHashCode();
        hash = (hash * 47) + y.GetHashCode();
        return hash;
    }

    public override string ToString()
    {
        return "{x:" + x + ", y:" + y + "}";
    }

    public string ToString2()
    {
        return "{" + x + "," + y + "}";
    }
}
