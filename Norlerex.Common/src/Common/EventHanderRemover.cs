/*
 * Drops every handler of a named event on an object through reflection. GetEventField walks the
 * type and then its base types. At each level it looks first for a delegate-typed field with the
 * event's own name, then for a field named EVENT_ plus the upper-cased name. ClearEventInvocations
 * either nulls that delegate field or, for a static non-delegate key field, removes what is stored
 * under that key in the object's nonpublic Events list.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace Norlerex.Common
{
    public static class EventHanderRemover
    {
        /// <summary>
        /// Sets the event's backing field to null, or removes the handlers stored under a static
        /// event key from the object's Events list, which drops every subscribed handler. If no
        /// field is found nothing happens, and errors are only logged.
        /// </summary>
        public static void ClearEventInvocations(this object obj, string eventName)
        {
            string ttl = "ClearEventInvocations->";
            try
            {
                FieldInfo field = obj.GetType().GetEventField(eventName);
                if (field == null)
                    return;

                if (field.IsStatic && !typeof(Delegate).IsAssignableFrom(field.FieldType))
                {
                    PropertyInfo eventsProp = obj.GetType().GetProperty("Events", BindingFlags.Instance | BindingFlags.NonPublic);
                    EventHandlerList events = eventsProp == null ? null : eventsProp.GetValue(obj, null) as EventHandlerList;
                    if (events != null)
                    {
                        object key = field.GetValue(null);
                        // The delegate stored under the key combines every subscribed handler, so
                        // removing it whole leaves nothing under that key.
                        events.RemoveHandler(key, events[key]);
                    }
                    return;
                }

                // For a delegate backing field, setting it to null is what detaches all handlers.
                field.SetValue(obj, null);
            }
            catch (Exception ex)
            {
                FormFunctions.LoggerItemAddEx(ttl + ex.Message, LogMessageType.Error);
            }
        }

        private static FieldInfo GetEventField(this Type type, string eventName)
        {
            string ttl = "GetEventField->";
            try
            {
                FieldInfo field = null;
                while (type != null)
                {
                    field = type.GetField(eventName, BindingFlags.Static | BindingFlags.Instance | BindingFlags.NonPublic);
                    // A same-named field that is not a delegate is skipped, so the EVENT_ key
                    // lookup still runs at this level.
                    if (field != null && (field.FieldType == typeof(MulticastDelegate) || field.FieldType.IsSubclassOf(typeof(MulticastDelegate))))
                        break;

                    // For eventName "Click" this looks for a field named EVENT_CLICK.
                    field = type.GetField("EVENT_" + eventName.ToUpper(), BindingFlags.Static | BindingFlags.Instance | BindingFlags.NonPublic);
                    if (field != null)
                        break;

                    // When neither name matches, the search moves to the base type. Past the root
                    // type, field stays null.
                    type = type.BaseType;
                }
                return field;
            }
            catch (Exception ex)
            {
                FormFunctions.LoggerItemAddEx(ttl + ex.Message, LogMessageType.Error);
                return null;
            }
        }
    }
}
