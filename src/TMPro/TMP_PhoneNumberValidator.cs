/*
 * Turns typed digits into a phone number shaped like (123) 456-7890. Each digit is added to the
 * end of the text together with the bracket, space or dash that its place needs. Where a digit
 * goes depends only on the current length of the text, not on what the text holds or on the caret
 * position passed in. The caret is always left at the end of the new text.
 */
using UnityEngine;


namespace TMPro
{
    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        // Custom text input validator for formatting input to look like a phone number.
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");
            // Anything that is not a digit returns the null character and leaves text and pos as
            // they were.
            if (ch < '0' || ch > '9') return '\0';

            int length = text.Length;
            // The loop runs up to and including the text length, but text only changes when i
            // equals length. Earlier passes just overwrite pos, so the case for the current length
            // sets both.
            for (int i = 0; i < length + 1; i++)
            {
                switch (i)
                {
                    // Empty text plus '1' gives "(1" with the caret at 2.
                    case 0:
                        if (i == length)
                            text = "(" + ch;
                        pos = 2;
                        break;
                    case 1:
                        if (i == length)
                            text = text + ch;
                        pos = 2;
                        break;
                    case 2:
                        if (i == length)
                            text = text + ch;
                        pos = 3;
                        break;
                    // "(12" plus '3' gives "(123) " with the caret at 6.
                    case 3:
                        if (i == length)
                            text = text + ch + ") ";
                        pos = 6;
                        break;
                    // This handles text of length 4, such as "(123" without its closing bracket:
                    // adding '4' gives "(123) 4".
                    case 4:
                        if (i == length)
                            text = text + ") " + ch;
                        pos = 7;
                        break;
                    case 5:
                        if (i == length)
                            text = text + " " + ch;
                        pos = 7;
                        break;
                    case 6:
                        if (i == length)
                            text = text + ch;
                        pos = 7;
                        break;
                    case 7:
                        if (i == length)
                            text = text + ch;
                        pos = 8;
                        break;
                    // "(123) 45" plus '6' gives "(123) 456-" with the caret at 10.
                    case 8:
                        if (i == length)
                            text = text + ch + "-";
                        pos = 10;
                        break;
                    case 9:
                        if (i == length)
                            text = text + "-" + ch;
                        pos = 11;
                        break;
                    case 10:
                        if (i == length)
                            text = text + ch;
                        pos = 11;
                        break;
                    case 11:
                        if (i == length)
                            text = text + ch;
                        pos = 12;
                        break;
                    case 12:
                        if (i == length)
                            text = text + ch;
                        pos = 13;
                        break;
                    // Text of 14 or more characters matches no case at i equals length, so the
                    // text stays as it is and pos ends at 14.
                    case 13:
                        if (i == length)
                            text = text + ch;
                        pos = 14;
                        break;
                }
            }
            return ch;
        }
    }
}
