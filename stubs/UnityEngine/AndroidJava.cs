// Stand-in for UnityEngine's AndroidJavaObject and AndroidJavaClass (no engine here): there is no Java side; every call does nothing and answers as a payment bridge that was not paid: "not paid" for a string, else the default (false, 0), and a Java object asked for is another such stand-in.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly string m_ClassName;

        internal AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
        }

        public void Call(string methodName, params object[] args)
        {
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return Answer<ReturnType>();
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return Answer<FieldType>();
        }

        // The default of the type; for a string, "not paid"; for a Java object, a stand-in object of the same class.
        private T Answer<T>()
        {
            if (typeof(T) == typeof(string))
            {
                return (T)(object)"not paid";
            }
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(m_ClassName);
            }
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className)
        {
        }
    }
}
