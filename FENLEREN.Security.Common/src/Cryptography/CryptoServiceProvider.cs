namespace FENLEREN.Security.Cryptography
{
    using System.Security.Cryptography;
    using System.Text;

    public static class CryptoServiceProvider
    {
        /// <summary>
        /// The MD5 hash of the text's UTF-8 bytes as 32 lower-case hex digits (the same as PostgreSQL's md5()).
        /// </summary>
        public static string GetMd5Hash(string input)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash)
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }
    }
}
