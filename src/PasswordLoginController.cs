/*
 * Handles a key pad that spells a password either into one Text or one character per Text.
 * KeyPressed takes a single key string: an uppercase letter or digit, or Enter, Backspace or
 * Clear. A correct Enter activates this object's first child and sends it pointer enter and click
 * events. The comparison uses CorrectPassword in upper case, so the case of its letters does not
 * matter.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Text.RegularExpressions;
using System.Text;

public class PasswordLoginController : MonoBehaviour
{
    /// <summary>
    /// Number of Text fields filled in multi-field mode; the next key goes to this index.
    /// </summary>
    private int currentIndex = 0;
    [SerializeField] private string CorrectPassword;
    [SerializeField] private bool IsSingleTextField;
    [SerializeField] private Text[] TextFild;
    public void KeyPressed(string s)
    {
        if (IsSingleTextField)
        {
            Text tx = TextFild[0];
            // Each key press clears the red colour left by a wrong Enter.
            tx.color = Color.black;
            if (Regex.IsMatch(s, "^[A-Z0-9]$"))
            {
                // Text that does not start with a letter or digit, such as the error message, is
                // dropped before typing resumes.
                if (!Regex.IsMatch(tx.text, "^[A-Z0-9]"))
                {
                    tx.text = string.Empty;
                }
                // Input stops at the password's length.
                if (tx.text.Length < CorrectPassword.Length)
                {
                    tx.text += s;
                }
            }
            else if (s == "Enter")
            {
                print(CorrectPassword.ToUpper());
                print(tx.text);
                if (CorrectPassword.ToUpper() == tx.text)
                {
                    GameObject go = transform.GetChild(0).gameObject;
                    go.SetActive(true);
                    var ped = new PointerEventData(EventSystem.current);
                    ExecuteEvents.Execute(go, ped, ExecuteEvents.pointerEnterHandler);
                    ExecuteEvents.Execute(go, ped, ExecuteEvents.pointerClickHandler);
                }
                else
                {
                    tx.color = Color.red;
                    tx.text = "密码错误";
                }
            }
            else if (s == "Backspace")
            {
                // Removes the last typed character, or clears the whole field if it shows the
                // error message.
                if (Regex.IsMatch(tx.text, "^[A-Z0-9]"))
                {
                    if (tx.text.Length > 0)
                    {
                        tx.text = tx.text.Substring(0, tx.text.Length - 1);
                    }
                }
                else
                {
                    tx.text = string.Empty;
                }
            }
            else if (s == "Clear")
            {
                tx.text = string.Empty;
            }
        }
        else
        {
            if (Regex.IsMatch(s, "^[A-Z0-9]$"))
            {
                if (currentIndex < TextFild.Length)
                {
                    TextFild[currentIndex++].text = s;
                }
            }
            else if (s == "Enter")
            {
                // Enter checks only when every field is filled, and a short or wrong entry falls
                // through and empties all fields.
                if (currentIndex == TextFild.Length)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (Text t in TextFild)
                    {
                        sb.Append(t.text);
                    }
                    if (sb.ToString() == CorrectPassword.ToUpper())
                    {
                        GameObject go = transform.GetChild(0).gameObject;
                        go.SetActive(true);
                        var ped = new PointerEventData(EventSystem.current);
                        ExecuteEvents.Execute(go, ped, ExecuteEvents.pointerEnterHandler);
                        ExecuteEvents.Execute(go, ped, ExecuteEvents.pointerClickHandler);
                        // Returning here leaves the correct characters in place.
                        return;
                    }
                }
                currentIndex = 0;
                foreach (Text t in TextFild)
                {
                    t.text = string.Empty;
                }
            }
            else if (s == "Backspace")
            {
                if (currentIndex != 0)
                {
                    // Decrementing first empties the last filled field and makes it the next
                    // target.
                    TextFild[--currentIndex].text = string.Empty;
                }
            }
            else if (s == "Clear")
            {
                foreach (Text t in TextFild)
                {
                    t.text = string.Empty;
                }
                currentIndex = 0;
            }
        }
    }
}
