/*
 * Holds one user's record as eight strings: user, company, password, role and two phone numbers.
 * The constructor fills all of them at once, and each read-write property then reads or replaces
 * its own backing field with no checks and no link to the other fields.
 */
namespace VELBETRA.Common
{
    public class UserData
    {
        private string _usercode;
        private string _username;
        private string _comcode;
        private string _comname;
        private string _password;
        private string _role;
        private string _phone;
        private string _mobilephone;

        /// <summary>
        /// Arguments are stored in parameter order, and null or empty values are kept as given. All
        /// eight parameters are strings, so swapping two of them, such as phone and mobilephone,
        /// still compiles and silently stores each value in the other's field.
        /// </summary>
        public UserData(string usercode, string username, string comcode, string comname, string password, string role,string phone,string mobilephone)
        {
            _usercode = usercode; 
            _username = username; 
            _comcode = comcode;
            _comname = comname; 
            _password = password; 
            _role = role; 
            _phone = phone;
            _mobilephone = mobilephone;
        }

        /// <summary>
        /// DataObjectField(true) marks the property as a primary-key field for
        /// System.ComponentModel data binding. All eight properties here carry the same true flag.
        /// </summary>
        [System.ComponentModel.DataObjectField(true)]
        public string usercode
        {
            get
            {
                return _usercode;
            }
            set
            {
                _usercode = value;
            }
        }

        [System.ComponentModel.DataObjectField(true)]
        public string username
        {
            get
            {
                return _username;
            }
            // The setter overwrites the stored name without validation, so null is accepted.
            set
            {
                _username = value;
            }
        }

        [System.ComponentModel.DataObjectField(true)]
        public string comcode
        {
            get
            {
                return _comcode;
            }
            set
            {
                _comcode = value;
            }
        }

        [System.ComponentModel.DataObjectField(true)]
        public string comname
        {
            get
            {
                return _comname;
            }
            set
            {
                _comname = value;
            }
        }

        /// <summary>
        /// The getter returns exactly the string passed to the constructor or setter, with no
        /// transformation.
        /// </summary>
        [System.ComponentModel.DataObjectField(true)]
        public string password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
            }
        }

        [System.ComponentModel.DataObjectField(true)]
        public string role
        {
            get
            {
                return _role;
            }
            set
            {
                _role = value;
            }
        }

        [System.ComponentModel.DataObjectField(true)]
        public string phone
        {
            get
            {
                return _phone;
            }
            set
            {
                _phone = value;
            }
        }

        /// <summary>
        /// This is the eighth constructor argument, stored separately from phone.
        /// </summary>
        [System.ComponentModel.DataObjectField(true)]
        public string mobilephone
        {
            get
            {
                return _mobilephone;
            }
            set
            {
                _mobilephone = value;
            }
        }
 
    }
}
