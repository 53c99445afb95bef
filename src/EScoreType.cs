// Field..Garden index Score's int[5]; Count asks for the total.
public enum EScoreType
{
    Field,
    Road,
    Castle,
    Abbey,
    Garden,
    Count,
    Roads = Road,
    Castles = Castle,
    Abbeys = Abbey
}
