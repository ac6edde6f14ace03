using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace SyriFen.Tests
{
    /// <summary>
    /// Answers the program's message boxes as a user would: each text is recorded and the box closed
    /// with the answer that Answer gives (by default Yes to a question, OK otherwise).
    /// </summary>
    static class Ui
    {
        public static readonly List<string> Messages = new List<string>();
        public static Func<string, DialogResult> Answer;

        /// <summary>
        /// If the nested type or either field is missing, these initializers throw on the first use
        /// of Ui, and every test that touches it fails.
        /// </summary>
        static readonly FieldInfo TextField = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic)
            .GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
        static readonly FieldInfo ButtonsField = TextField.DeclaringType
            .GetField("msgbox_buttons", BindingFlags.NonPublic | BindingFlags.Instance);

        static Ui()
        {
            // Idle fires while a modal box runs its message loop, so answering here closes the box
            // and the program's call returns.
            Application.Idle += delegate
            {
                // The list is copied first so OpenForms is not enumerated while answered boxes may
                // be closing.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType() == TextField.DeclaringType).ToList())
                {
                    // Idle fires repeatedly; a box already answered but not yet closed is skipped
                    // so its text is recorded once.
                    if (box.DialogResult != DialogResult.None) continue;
                    string text = (string)TextField.GetValue(box);
                    Messages.Add(text);
                    DialogResult answer = Answer != null ? Answer(text) : DialogResult.None;
                    if (answer == DialogResult.None)
                        answer = (MessageBoxButtons)ButtonsField.GetValue(box) == MessageBoxButtons.YesNo ? DialogResult.Yes : DialogResult.OK;
                    box.DialogResult = answer;
                }
            };
        }

        /// <summary>Starts recording afresh, with the given answers (null: the defaults).</summary>
        public static void Reset(Func<string, DialogResult> answer = null)
        {
            // Messages and Answer are static, so tests share them unless they call Reset.
            Messages.Clear();
            Answer = answer;
        }

        /// <summary>Runs a private handler of a form, as a click would.</summary>
        public static void Click(object form, string handler)
        {
            // The handler must take (object, EventArgs); the form itself is passed as sender.
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
        }

        /// <summary>A private field of a form (one of its controls).</summary>
        public static T Get<T>(object form, string field)
        {
            return (T)form.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(form);
        }
    }
}
