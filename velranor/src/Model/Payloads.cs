namespace velranor.Model
{
    // Request bodies of the account requests. The names of their fields, which become the JSON
    // keys, follow the readable twins of the same requests (ForgetPWCtrl) and the values passed.

    /// <summary>
    /// An empty request body, {}.
    /// </summary>
    public class ak
    {
    }

    public class bg<T1, T2>
    {
        public T1 phonecountrycode;
        public T2 phonenumber;

        public bg(T1 phonecountrycode, T2 phonenumber)
        {
            this.phonecountrycode = phonecountrycode;
            this.phonenumber = phonenumber;
        }
    }

    public class ds<T1>
    {
        public T1 nickname;

        public ds(T1 nickname)
        {
            this.nickname = nickname;
        }
    }

    public class du<T1, T2, T3, T4, T5>
    {
        public T1 password;
        public T2 phonenumber;
        public T3 phonecountrycode;
        public T4 code;
        public T5 nickname;

        public du(T1 password, T2 phonenumber, T3 phonecountrycode, T4 code, T5 nickname)
        {
            this.password = password;
            this.phonenumber = phonenumber;
            this.phonecountrycode = phonecountrycode;
            this.code = code;
            this.nickname = nickname;
        }
    }

    public class dv<T1, T2, T3, T4>
    {
        public T1 password;
        public T2 phonenumber;
        public T3 code;
        public T4 unionid;

        public dv(T1 password, T2 phonenumber, T3 code, T4 unionid)
        {
            this.password = password;
            this.phonenumber = phonenumber;
            this.code = code;
            this.unionid = unionid;
        }
    }

    public class dw<T1, T2>
    {
        public T1 phonenumber;
        public T2 password;

        public dw(T1 phonenumber, T2 password)
        {
            this.phonenumber = phonenumber;
            this.password = password;
        }
    }

    public class dx<T1, T2, T3>
    {
        public T1 phonecountrycode;
        public T2 phonenumber;
        public T3 password;

        public dx(T1 phonecountrycode, T2 phonenumber, T3 password)
        {
            this.phonecountrycode = phonecountrycode;
            this.phonenumber = phonenumber;
            this.password = password;
        }
    }

    public class dy<T1, T2>
    {
        public T1 oldpassword;
        public T2 newpassword;

        public dy(T1 oldpassword, T2 newpassword)
        {
            this.oldpassword = oldpassword;
            this.newpassword = newpassword;
        }
    }

    public class dz<T1, T2>
    {
        public T1 picdata;
        public T2 extname;

        public dz(T1 picdata, T2 extname)
        {
            this.picdata = picdata;
            this.extname = extname;
        }
    }

    public class ea<T1>
    {
        public T1 session;

        public ea(T1 session)
        {
            this.session = session;
        }
    }
}
