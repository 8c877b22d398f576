/*
 * DBItem holding one setting in its settings store, a number under "value" and a string under
 * "text", with serialized defaults when a key is absent. boolean and int32 read and write through
 * single, and item goes through text as the item's name. Setters ignore unchanged values and
 * otherwise raise settingChanged.
 */
using System;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix
{
    public class SettingInfo : DBItem
    {
        public static event Action<SettingInfo> settingChanged;

        [SerializeField]
        float _defaultValue;

        [SerializeField]
        string _defaultText = string.Empty;

        [SerializeField]
        DBItem _defaultItem;

        public bool writed { get { return settings.ContainsKey("value") || settings.ContainsKey("text"); } }

        public float single
        {
            get
            {
                return settings.GetSingle("value", _defaultValue);
            }

            set
            {
                // Compared with the getter, so writing the default to an unset key stores nothing
                // and raises no event.
                if (value == single)
                    return;

                settings.Set("value", value);
                settingChanged.SafeInvoke(this);
            }
        }

        public string text
        {
            get
            {
                return settings.GetString("text", _defaultText);
            }

            set
            {
                if (value == text)
                    return;

                settings.Set("text", value);
                settingChanged.SafeInvoke(this);
            }
        }

        public bool boolean
        {
            get
            {
                return single > 0;
            }

            set
            {
                if (value == boolean)
                    return;

                single = value ? 1 : 0;
            }
        }

        public int int32
        {
            get
            {
                // Casting truncates toward zero: 2.7 reads as 2, and -1.5 as -1.
                return (int)single;
            }

            set
            {
                // With 2.7 stored, setting 2 returns here and leaves 2.7 in place.
                if (value == int32)
                    return;

                single = value;
            }
        }

        public DBItem item
        {
            get
            {
                return GetItem<DBItem>();
            }

            set
            {
                if (value == item)
                    return;

                text = value != null ? value.name : null;
            }
        }

        public T GetItem<T>() where T : DBItem
        {
            var instance = DB.GetItem<T>(text, false);
            // ReferenceEquals tests for a real null reference, bypassing UnityEngine.Object's
            // overloaded equality.
            if (ReferenceEquals(instance, null))
                instance = (T)_defaultItem;
            return instance;
        }
    }
}
