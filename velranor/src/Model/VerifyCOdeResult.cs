/*
 * Carries the validatecode string of a verification-code reply, initially empty.
 */
namespace velranor.Model
{
    //得到验证码
    public class VerifyCOdeResult
    {
        public  string validatecode = string.Empty;
    }
}
