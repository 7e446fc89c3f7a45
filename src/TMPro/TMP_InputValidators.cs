/*
 * Input validators for TextMeshPro fields. Validate gets the current text, the caret position and
 * the typed character, and returns the character to accept or char 0 to reject it. The phone
 * validator also rewrites text itself to build the pattern "(123) 456-7890".
 */
using UnityEngine;

namespace TMPro
{
    #region Digit Validator
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        public override char Validate(ref string text, ref int pos, char ch)
        {
            if (ch >= '0' && ch <= '9')
            {
                pos += 1;
                return ch;
            }

            // Non-digits are rejected, and text and pos stay unchanged.
            return (char)0;
        }
    }
    #endregion


    #region Phone Number Validator
    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");

            if (ch < '0' || ch > '9')
                return (char)0;
            
            int length = text.Length;

            // Only the pass where i equals the current length appends. The other passes just set
            // pos, and later passes overwrite it, so pos ends as the value for that length. Typing
            // 1 into "" gives "(1" with pos 2. Typing 3 into "(12" gives "(123) " with pos 6.
            // Typing 0 into "(123) 456-789" gives all 14 characters with pos 14.
            for (int i = 0; i < length + 1; i++)
            {
                switch (i)
                {
                    case 0:
                        if (i == length)
                            text += "(" + ch;
                        
                        pos = 2;
                        break;
                    case 1:
                        if (i == length)
                            text += ch;

                        pos = 2;
                        break;
                    case 2:
                        if (i == length)
                            text += ch;

                        pos = 3;
                        break;
                    case 3:
                        if (i == length)
                            text += ch + ") ";
                        
                        pos = 6;
                        break;
                    // Cases 1, 4, 5 and 9 cover text whose punctuation is not yet in place, such
                    // as "(123", where the missing ") " is added before the digit.
                    case 4:
                        if (i == length)
                            text += ") " + ch;
                        
                        pos = 7;
                        break;
                    case 5:
                        if (i == length)
                            text += " " + ch;

                        pos = 7;
                        break;
                    case 6:
                        if (i == length)
                            text += ch;

                        pos = 7;
                        break;
                    case 7:
                        if (i == length)
                            text += ch;

                        pos = 8;
                        break;
                    case 8:
                        if (i == length)
                            text += ch + "-";

                        pos = 10;
                        break;
                    case 9:
                        if (i == length)
                            text += "-" + ch;

                        pos = 11;
                        break;
                    case 10:
                        if (i == length)
                            text += ch;

                        pos = 11;
                        break;
                    case 11:
                        if (i == length)
                            text += ch;

                        pos = 12;
                        break;
                    case 12:
                        if (i == length)
                            text += ch;

                        pos = 13;
                        break;
                    case 13:
                        if (i == length)
                            text += ch;
                                                    
                        pos = 14;
                        break;
                }
            }

            // When text already has 14 or more characters, no case appends and pos ends at 14, yet
            // ch is still returned.
            return ch;
        }
    }
    #endregion
}
