using System.IO;


public class ByteConverter 
{

    public ByteConverter ()
    {
    }

    /// <summary>
    /// Turns an object into a byte array. Object will need the [Serializable] header.
    /// </summary>
    public static byte[] ObjectToByteArray ( object obj )
    {
        if ( obj == null )
        {
            return null;
        }
        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter ();
        MemoryStream ms = new MemoryStream ();
        bf.Serialize ( ms , obj );
        return ms.ToArray ();
    }

    /// <summary>
    /// Turns a byte array back into T.
    /// </summary>
    public static T ByteArrayToObject<T> ( byte[] arrBytes )
    {
        if ( arrBytes == null )
        {
            return default(T);
        }
        MemoryStream memStream = new MemoryStream ();
        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binForm = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter ();
        memStream.Write ( arrBytes , 0 , arrBytes.Length );
        memStream.Seek ( 0 , 0 );
        T obj = ( T )binForm.Deserialize ( memStream );
        return obj;
    }

}
