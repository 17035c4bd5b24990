/*
 * Rewrites a text box's text in place, either through NG.SafeFilename or into a lowercase path
 * that begins with a slash and ends with one unless its last segment has a dot.
 */
using ZalvaRo;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public static class TextBoxExtension
    {
        public static void NGSafeFilename(this TextBox textBox, bool allowDot)
        {
            textBox.Text = NG.SafeFilename(textBox.Text, allowDot);
        }

        /// <summary>
        /// Keeps a-z, 0-9, -, _, / and ., turns ä, ö, ü and ß into ae, oe, ue and ss, and drops
        /// every other character. " Über Uns " gives "/ueberuns/", and "docs/Index.html" gives
        /// "/docs/index.html".
        /// </summary>
        public static bool NGCheckAbsoluteURL(this TextBox textBox)
        {
            bool hadDot = false;
            bool hadText = false;

            string output = "";

            Dictionary<char, string> replacements = new Dictionary<char, string>()
            {
                { 'ä', "ae" }, { 'ö', "oe"}, { 'ü', "ue" }, { 'ß', "ss" }
            };

            // Lowercasing first lets uppercase letters and umlauts reach the checks below.
            string input = textBox.Text.ToLowerInvariant().Trim();
            for (int i = 0; i < input.Length; i++)
            {
                char c = input[i];

                if ((c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '-' || c == '_')
                {
                    output += c;
                    hadText = true;
                }

                if (replacements.ContainsKey(c))
                {
                    output += replacements[c];
                    hadText = true;
                }

                if (c == '/')           // slash resets dot flag
                {
                    output += c;
                    hadDot = false;
                }

                if (c == '.')
                {
                    output += c;
                    hadDot = true;
                }

            }

            if (output != "" && !output.StartsWith("/"))
            {
                output = "/" + output;
            }

            // A dot after the last slash marks a file-like final segment, which gets no trailing
            // slash.
            if (output != "" && !output.EndsWith("/") && !hadDot)
            {
                output += "/";
            }

            textBox.Text = output;

            // True only if a letter, digit, hyphen, underscore or umlaut was kept; input such as
            // "///" returns false.
            return hadText;
        }
    }
}
