#if UNITY_ANDROID
using UnityEngine;

namespace Fabric.Answers.Internal
{
    class AnswersSharedInstanceJavaObject
    {
        private AndroidJavaObject javaObject;

        public AnswersSharedInstanceJavaObject()
        {
            AndroidJavaClass clazz = new AndroidJavaClass("com.crashlytics.android.answers.Answers");
            javaObject = clazz.CallStatic<AndroidJavaObject>("getInstance");
        }

        public void Log(string methodName, AnswersEventInstanceJavaObject eventInstance)
        {
            javaObject.Call(methodName, eventInstance.javaObject);
        }
    }
}
#endif
