/*
 * Formats typed digits into a phone number as they arrive, so that in-order typing builds (XXX)
 * XXX-XXXX. The current text length picks each digit's case. Validate appends the digit together
 * with any bracket, space or dash that belongs next to it, and sets the caret. Non-digits are
 * rejected with char 0, and every call logs a message.
 */
using UnityEngine;

namespace TMPro
{
    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        //Custom Input Validator. Validates input according to the North American Phone number standards.
        //XXX-XXX-XXXX

        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");
            //Bounds check the character.
            if (ch < '0' || ch > '9')
                return (char)0;

            // The loop runs i from 0 to length, but only the pass where i equals the current
            // length appends. pos ends as set by that last case, or at 14 once text is longer than
            // 13.
            for (int length = text.Length, i = 0; i < length + 1; i++)
                //Assign the characters accordingly.
                switch (i)
                {
                    case 0: //   X
                        if (i == length)
                            text = "(" + ch;
                        pos = 2;
                        break;
                    case 1: //   XX
                        if (i == length)
                            text += ch;
                        pos = 2;
                        break;
                    case 2: //   XXX
                        if (i == length)
                            text += ch;
                        pos = 3;
                        break;
                    case 3: //    XXX)
                        // For example, text "(55" has length 3, so typing 5 gives "(555) " with
                        // pos 6.
                        if (i == length)
                            text += ch + ") ";
                        pos = 6;
                        break;
                    case 4: //   XXX) X
                        if (i == length)
                            text += ") " + ch;
                        pos = 7;
                        break;
                    case 5: //   XXX) XX
                        if (i == length)
                            text += " " + ch;
                        pos = 7;
                        break;
                    case 6: //   XXX) XXX
                        if (i == length)
                            text += ch;
                        pos = 7;
                        break;
                    case 7: //   XXX) XXX X
                        if (i == length)
                            text += ch;
                        pos = 8;
                        break;
                    // Typing in order reaches this case with "(555) 12"; adding 3 gives "(555)
                    // 123-" of length 10, and the next digit goes through case 10.
                    case 8: //   XXX) XXX X-
                        if (i == length)
                            text += ch + "-";
                        pos = 10;
                        break;
                    case 9: //   XXX) XXX X-X
                        if (i == length)
                            text += "-" + ch;
                        pos = 11;
                        break;
                    case 10: //   XXX) XXX X-XX
                        if (i == length)
                            text += ch;
                        pos = 11;
                        break;
                    case 11: //   XXX) XXX X-XXX
                        if (i == length)
                            text += ch;
                        pos = 12;
                        break;
                    case 12: //   XXX) XXX X-XXXX
                        if (i == length)
                            text += ch;
                        pos = 13;
                        break;
                    case 13: //   XXX) XXX X-XXXX X
                        if (i == length)
                            text += ch;
                        pos = 14;
                        break;
                    // From length 14, when "(555) 123-4567" is complete, nothing is appended, yet
                    // the digit is still returned below.
                    default:
                        break;
                }
            return ch;
        }
    }
}
