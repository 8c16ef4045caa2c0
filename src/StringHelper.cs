using System.IO;
using System.Text;

public class StringHelper
{
    /// <summary>
    /// Decodes UTF-16 when isUnicode, UTF-8 otherwise. A leading byte order mark is dropped, since
    /// the JSON check would reject it.
    /// </summary>
    public static string ReadFromBytes(byte[] bytes, bool isUnicode)
    {
        using (StreamReader reader = new StreamReader(new MemoryStream(bytes), isUnicode ? Encoding.Unicode : Encoding.UTF8))
        {
            return reader.ReadToEnd();
        }
    }
}
