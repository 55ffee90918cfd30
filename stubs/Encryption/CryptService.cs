// Stand-in for the vendor's remote licence check (Encryption.CryptService), which is not available.
// With no licence service to ask, every check is refused: Check() always returns the refusal text,
// which SecurityServer shows to the user instead of logging in.
namespace Encryption
{
    public class CryptService
    {
        /// <summary>Empty when the licence is valid; otherwise why it is not (always here).</summary>
        public string Check()
        {
            return "The licence could not be checked: no licence service is installed. / مجوز نرم افزار بررسي نشد.";
        }
    }
}
