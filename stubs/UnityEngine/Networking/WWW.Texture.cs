// Stand-in for the engine's WWW.texture: a texture of the size that the downloaded PNG or JPEG header gives (pixels are not decoded, nothing is drawn).
namespace UnityEngine
{
    public partial class WWW
    {
        // The engine answers an 8x8 placeholder when the bytes are no image it reads.
        public Texture2D texture
        {
            get
            {
                byte[] data = bytes;
                int width = 8, height = 8;
                if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
                {
                    width = ReadBigEndian(data, 16, 4);
                    height = ReadBigEndian(data, 20, 4);
                }
                else if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
                {
                    // Walks the JPEG segments up to the first start-of-frame marker (C0..CF but C4, C8, CC).
                    int i = 2;
                    while (i + 9 < data.Length && data[i] == 0xFF)
                    {
                        byte marker = data[i + 1];
                        if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                        {
                            height = ReadBigEndian(data, i + 5, 2);
                            width = ReadBigEndian(data, i + 7, 2);
                            break;
                        }
                        i += 2 + ReadBigEndian(data, i + 2, 2);
                    }
                }
                return new Texture2D(width, height);
            }
        }

        private static int ReadBigEndian(byte[] aData, int aOffset, int aCount)
        {
            int value = 0;
            for (int i = 0; i < aCount; i++)
            {
                value = (value << 8) | aData[aOffset + i];
            }
            return value;
        }
    }
}
