// Stand-in for Unity's Android bridge. There is no Android host here: the objects keep the names they are given
// and call nothing; calls that answer give the default value.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public readonly string className;
        protected AndroidJavaObject(string className) { this.className = className; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) => default;
        public T GetStatic<T>(string fieldName) => default;
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
    }
}
