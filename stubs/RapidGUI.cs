// Stand-in for RapidGUI: RGUI.Field draws an enum as its label and a button for each value.
using System;
using UnityEngine;

namespace RapidGUI
{
    public static class RGUI
    {
        /// <summary>
        /// Returns the value whose button is clicked, else the value given.
        /// </summary>
        public static T Field<T>(T v, string label)
        {
            GUILayout.Label(label);
            foreach (T value in Enum.GetValues(typeof(T)))
            {
                if (GUILayout.Button(value.ToString()))
                    v = value;
            }
            return v;
        }
    }
}
