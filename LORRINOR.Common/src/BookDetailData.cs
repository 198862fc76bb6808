/*
 * Holds one record of eight values as a plain data carrier. The full constructor copies its
 * arguments straight into the private backing fields, and each public property reads or writes one
 * field with no checks or conversion. The parameterless constructor leaves strings null and
 * numbers zero, so callers can create an empty instance and fill its properties afterwards.
 */
using System;
using System.ComponentModel;

namespace LORRINOR.Common
{
    /// <summary>
    /// The Serializable attribute lets runtime serializers write out all eight private fields, so
    /// an instance can be copied or stored as a whole.
    /// </summary>
    [Serializable]
    public class BookDetailData
    {
        /// <summary>
        /// 数据库数据
        /// </summary>

        private string _uid ;
        private int _mid;
        private string _name;
        private int _num;
        private decimal _price;
        /// <summary>
        /// bdate and odate are held as strings, so whatever text the caller passes is stored
        /// unchanged, with no parsing or format check.
        /// </summary>
        private string _bdate;
        private string _odate;
        private string _flag;

        public BookDetailData()
        {
        }

        public BookDetailData(string uid, int mid, string name, int num, decimal price, string bdate, string odate, string flag)
        {
            _uid = uid;
            _mid = mid;
            _name = name;
            _num = num;
            _price = price;
            _bdate = bdate;
            _odate = odate;
            _flag = flag;
        }

        /// <summary>
        /// 用户名
        /// </summary>
        [DataObjectField(true)]
        public string uid
        {
            get { return _uid; }
            set { _uid = value; }
        }

        /// <summary>
        /// DataObjectField(true) reports the property as a key field to data-binding tools that
        /// read System.ComponentModel metadata.
        /// </summary>
        [DataObjectField(true)]
        public int mid
        {
            get { return _mid; }
            set { _mid = value; }
        }

        [DataObjectField(true)]
        public string name
        {
            get { return _name; }
            set { _name= value; }
        }

        [DataObjectField(true)]
        public int num
        {
            get { return _num; }
            set { _num = value; }
        }

        [DataObjectField(true)]
        public decimal price
        {
            get { return _price; }
            set { _price= value; }
        }

        [DataObjectField(true)]
        public string bdate
        {
            get { return _bdate; }
            set { _bdate = value; }
        }

        [DataObjectField(true)]
        public string odate
        {
            get { return _odate; }
            set { _odate= value; }
        }

        [DataObjectField(true)]
        public string flag
        {
            get { return _flag; }
            set { _flag = value; }
        }
    }
}
