/*
 * Carries one instruction record: an id, a target in To, a category name, the content text, sent
 * and treated flags each with its own time, and a stamp time. Every field can be set freely and
 * nothing ties a flag to its time, so Sent can be true while SentTime is still DateTime.MinValue
 * unless the caller sets both.
 */
using System;

namespace JobLib
{
    public class Instruction
    {
        /// <summary>
        /// -1 ids and empty strings are the defaults kept by the parameterless constructor.
        /// </summary>
        private int _id = -1;
        private int _to = -1;
        private string _categoryName = string.Empty;
        private string _content = string.Empty;
        private bool _sent = false;
        private bool _treated = false;
        /// <summary>
        /// A time left at DateTime.MinValue was never assigned, because neither the flags nor the
        /// parameterless constructor fill it in.
        /// </summary>
        private DateTime _sentTime = DateTime.MinValue;
        private DateTime _treatedTime = DateTime.MinValue;
        private DateTime _stamp = DateTime.MinValue;

        public Instruction() {}
        /// <summary>
        /// Copies every argument as given without checks, so null strings stay null instead of
        /// taking the empty-string defaults, and the flags are not compared with their times.
        /// </summary>
        public Instruction(int id, int to, string categoryName, string content, bool sent, bool treated, DateTime sentTime, DateTime treatedTime, DateTime stamp)
        { 
            _id = id;
            _to = to;
            _categoryName = categoryName;
            _content = content;
            _sent = sent; 
            _treated = treated;
            _sentTime = sentTime;
            _treatedTime = treatedTime;
            _stamp = stamp;
        }

        public DateTime SentTime
        {
            get
            {
                return _sentTime;
            }
            set
            {
                _sentTime = value;
            }
        }

        public DateTime TreatedTime
        {
            get
            {
                return _treatedTime;
            }
            set
            {
                _treatedTime = value;
            }
        }

        public DateTime Stamp
        {
            get
            {
                return _stamp;
            }
            set
            {
                _stamp = value;
            }
        }

        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public int To
        {
            get
            {
                return _to;
            }
            set
            {
                _to = value;
            }
        }

        public string CategoryName
        {
            get
            {
                return _categoryName;
            }
            set
            {
                _categoryName = value;
            }
        }

        public string Content
        {
            get
            {
                return _content;
            }
            set
            {
                _content = value;
            }
        }

        public bool Sent
        {
            get
            {
                return _sent;
            }
            set
            {
                _sent = value;
            }
        }

        public bool Treated
        {
            get
            {
                return _treated;
            }
            set
            {
                _treated = value;
            }
        }

    }
}
