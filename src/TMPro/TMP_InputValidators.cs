/*
 * Defines two TextMesh Pro input validators that accept only the digits 0 to 9 and return char 0
 * for anything else. The digit validator appends each digit to the end of the text. The phone
 * validator builds the mask (XXX) XXX-XXXX as digits arrive. It inserts the bracket, space and
 * dash itself based on the current text length, and moves the caret to the new end.
 */
using UnityEngine;


namespace TMPro
{
    /// <summary>
    /// Sample input validator which restricts the content to digits.
    /// </summary>
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        /// <summary>
        /// Appends at the end whatever pos was, then advances pos by one; the nonzero return
        /// reports the digit as accepted.
        /// </summary>
        public override char Validate(ref string text, ref int pos, char ch)
        {
            if (ch >= '0' && ch <= '9')
            {
                text += ch;
                pos += 1;
                return ch;
            }

            return (char)0;
        }
    }


    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        public override char Validate(ref string text, ref int pos, char ch)
        {
            UnityEngine.Debug.Log("Trying to validate...");
            if (ch < '0' || ch > '9') return (char)0;

            int length = text.Length;

            // Every pass sets pos, but only the pass where i equals the current length appends, so
            // the final pass decides both: "(55" (length 3) becomes "(555) " with pos 6.
            for (int i = 0; i < length + 1; i++)
            {
                switch (i)
                {
                    case 0:
                        if (i == length) text = "(" + ch;
                        pos = 2;
                        break;
                    case 1:
                        if (i == length) text = text + ch;
                        pos = 2;
                        break;
                    case 2:
                        if (i == length) text = text + ch;
                        pos = 3;
                        break;
                    case 3:
                        if (i == length) text = text + ch + ") ";
                        pos = 6;
                        break;
                    case 4:
                        // Cases 4, 5 and 9 handle text that stops just before a separator, such as
                        // "(123" becoming "(123) 4", by adding the missing characters before the
                        // digit.
                        if (i == length) text = text + ") " + ch;
                        pos = 7;
                        break;
                    case 5:
                        if (i == length) text = text + " " + ch;
                        pos = 7;
                        break;
                    case 6:
                        if (i == length) text = text + ch;
                        pos = 7;
                        break;
                    case 7:
                        if (i == length) text = text + ch;
                        pos = 8;
                        break;
                    case 8:
                        // The dash is added right after the sixth digit, so the next digit arrives
                        // at case 10.
                        if (i == length) text = text + ch + "-";
                        pos = 10;
                        break;
                    case 9:
                        if (i == length) text = text + "-" + ch;
                        pos = 11;
                        break;
                    case 10:
                        if (i == length) text = text + ch;
                        pos = 11;
                        break;
                    case 11:
                        if (i == length) text = text + ch;
                        pos = 12;
                        break;
                    case 12:
                        if (i == length) text = text + ch;
                        pos = 13;
                        break;
                    // Adds the tenth digit, completing 14 characters; with longer text no case
                    // matches the final pass, so nothing is appended and pos stays 14.
                    case 13:
                        if (i == length) text = text + ch;
                        pos = 14;
                        break;
                }
            }

            return ch;    
        }
    }
}
