/*
 * Plain data holders that pair a category string with a message. RangedRecord adds a value with
 * min and max bounds. FixRecord adds a fix delegate, a target object, button labels and a
 * completion flag.
 */
namespace Assets.OVR.Scripts
{
    public class Record
    {
        public string category;
        public string message;

        public Record(string cat, string msg)
        {
            category = cat;
            message = msg;
        }
    }

    public class RangedRecord : Record
    {
        public float value;
        public float min;
        public float max;

        public RangedRecord(string cat, string msg, float val, float minVal, float maxVal)
            : base(cat, msg)
        {
            value = val;
            min = minVal;
            max = maxVal;
        }
    }

    public class FixRecord : Record
    {
        public FixMethodDelegate fixMethod;
        public UnityEngine.Object targetObject;
        public string[] buttonNames;
        /// <summary>
        /// The constructor sets this to false, and nothing in these classes sets it to true.
        /// </summary>
        public bool complete;

        public FixRecord(string cat, string msg, FixMethodDelegate fix, UnityEngine.Object target, string[] buttons)
            : base(cat, msg)
        {
            buttonNames = buttons;
            fixMethod = fix;
            targetObject = target;
            complete = false;
        }
    }
}
