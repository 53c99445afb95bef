/*
 * Finds the request carried by a server message: the slot whose field number is the message's
 * request_number, or else the first slot that is set.
 */
using System.Reflection;
using com.zenmerix.async;
using ProtoBuf;

namespace RentaBex.Common.Plugin.Utils
{
    public static class AsyncMessageHelper
    {
        public static object GetRequestByMessage(Message message)
        {
            if (message == null)
            {
                return null;
            }
            object firstSet = null;
            foreach (PropertyInfo property in typeof(Message).GetProperties())
            {
                ProtoMemberAttribute member = property.GetCustomAttribute<ProtoMemberAttribute>();
                if (member == null || property.PropertyType.IsValueType)
                {
                    continue;
                }
                object value = property.GetValue(message, null);
                if (value == null)
                {
                    continue;
                }
                if (member.Tag == message.request_number)
                {
                    return value;
                }
                if (firstSet == null)
                {
                    firstSet = value;
                }
            }
            return firstSet;
        }
    }
}
