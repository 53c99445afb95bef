/// <summary>
/// Screen family enum, whose only value is cross_promo.
/// </summary>
public enum AmplitudeScreenFamilly
{
    cross_promo
}
