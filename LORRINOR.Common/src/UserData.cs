/*
 * Carries one user's seven values as a data object that is built in a single step. The only
 * constructor takes every value at once and copies each one into its backing field. The properties
 * then read or replace those fields without any validation. Each property carries
 * DataObjectField(true), which reports it as a key field to data-binding tools that read
 * System.ComponentModel metadata.
 */
using System.ComponentModel;

namespace LORRINOR.Common
{
    /// <summary>
    /// Unlike BookDetailData, this class has no Serializable attribute and no parameterless
    /// constructor, so code that needs new() or a default constructor cannot create it empty.
    /// </summary>
    public class UserData 
    {
        /// <summary>
        /// 数据库数据
        /// </summary>

        private string _usercode;
        private string _username;
        private string _comcode;
        private string _comname;
        private string _password;
        private string _role;
        /// <summary>
        /// Balance uses decimal, so adding amounts such as 0.1 and 0.2 gives exactly 0.3 rather
        /// than a binary floating-point approximation.
        /// </summary>
        private decimal _balance;

        /// <param name="usercode">用户编码</param>
        /// <param name="username">用户名</param>
        /// <param name="comcode">机构编码</param>
        /// <param name="comname">机构名称</param>
        /// <param name="password">密码</param>
        /// <param name="role">角色</param>
        /// <param name="balance">余额</param>
        public UserData(string usercode, string username, string comcode, string comname, string password, string role, decimal balance)
        {
            // Every argument is stored as given, including null strings, and balance gets no range
            // check, so a negative value is kept.
            _usercode = usercode;
            _username = username;
            _comcode = comcode;
            _comname = comname;
            _password = password;
            _role = role;
            _balance = balance;
        }

        /// <summary>
        /// 用户编码
        /// </summary>
        [DataObjectField(true)]
        public string usercode
        {
            get { return _usercode; }
            set { _usercode = value; }
        }

        /// <summary>
        /// 用户名
        /// </summary>
        [DataObjectField(true)]
        public string username
        {
            get { return _username; }
            set { _username = value; }
        }

        /// <summary>
        /// 机构编码
        /// </summary>
        [DataObjectField(true)]
        public string comcode
        {
            get { return _comcode; }
            set { _comcode = value; }
        }

        /// <summary>
        /// 机构名称
        /// </summary>
        [DataObjectField(true)]
        public string comname
        {
            get { return _comname; }
            set { _comname = value; }
        }

        /// <summary>
        /// 密码
        /// </summary>
        [DataObjectField(true)]
        public string password
        {
            get { return _password; }
            set { _password = value; }
        }

        /// <summary>
        /// 角色
        /// </summary>
        [DataObjectField(true)]
        public string role
        {
            get { return _role; }
            set { _role = value; }
        }

        /// <summary>
        /// 余额
        /// </summary>
        [DataObjectField(true)]
        public decimal balance
        {
            get { return _balance; }
            set { _balance = value; }
        }
    }
}
