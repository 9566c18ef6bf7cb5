/*
 * Shows and reads a string through a UI Text or a TextMesh on the same object. It also fills a
 * stored template, parameter, by replacing its {0}, {1}… placeholders with given values. SetText
 * stores a new template and shows it unchanged. SetData always starts from the stored template, so
 * it can be called again with new values.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Telretor.Entities
{
    public class Text : Node
    {
        [Header("Text parameters")]
        [TextArea]
        public string parameter;

        public virtual void SetValue(string value)
        {
            // If both components are present, both are written. GetValue reads the UI Text first.
            if (GetComponent<UnityEngine.UI.Text>())
            {
                GetComponent<UnityEngine.UI.Text>().text = value;
            }

            if (GetComponent<TextMesh>())
            {
                GetComponent<TextMesh>().text = value;
            }
        }

        public virtual string GetValue()
        {
            if (GetComponent<UnityEngine.UI.Text>())
            {
                return GetComponent<UnityEngine.UI.Text>().text;
            }

            if (GetComponent<TextMesh>())
            {
                return GetComponent<TextMesh>().text;
            }

            return string.Empty;
        }

        public virtual void SetText(string parameter)
        {
            SetValue(this.parameter = parameter);
        }

        public virtual string GetText()
        {
            return GetValue();
        }

        public void SetData(params int[] parameters)
        {
            string data = parameter;

            // For example, parameter "Score {0}/{1}" with 3 and 10 gives "Score 3/10".
            // Placeholders that have no matching value stay as written.
            for (int i = 1; i < parameters.Length + 1; i++)
            {
                data = data.Replace("{" + (i - 1) + "}", parameters[i - 1].ToString());
            }

            SetValue(data);
        }

        public void SetData(params string[] parameters)
        {
            string data = parameter;

            for (int i = 1; i < parameters.Length + 1; i++)
            {
                data = data.Replace("{" + (i - 1) + "}", parameters[i - 1].ToString());
            }

            SetValue(data);
        }
    }
}
