/*
 * Whether a showcased product is out or still to come.
 */
namespace RentaBex.CrossPromo.Plugin.Domain
{
    public enum ProductStatus
    {
        Published,
        ComingSoon
    }
}
