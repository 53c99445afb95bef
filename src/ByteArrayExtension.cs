/// <summary>
/// Reads an object back from the bytes that ByteConverter.ObjectToByteArray wrote.
/// </summary>
public static class ByteArrayExtension
{
    public static T ByteArrayToObject<T>(this byte[] aBytes)
    {
        return ByteConverter.ByteArrayToObject<T>(aBytes);
    }
}
