/*
 * Converts a legacy paragraph of type Form, whose text is CCML markup, into a form plugin
 * paragraph. The CCML tags are read in order. Non-blank plain text becomes an info item. Each
 * "item" start tag becomes a typed form item chosen by its type attribute, except gateway items,
 * which set the mail recipient or subject instead. Radio tags that share a name are merged into
 * one radio item with several options. After the loop the collected items are serialized into
 * ItemsLeft in document order, sending is switched on when a recipient was found, and the
 * paragraph is saved once and returned.
 */
using LegacyImporter;
using NGPluginParagraphFormNS;
using ZalvaRo;
using System;
using System.Collections.Generic;

namespace LegacyImporter
{
    public class LegacyParagraphConverterForm : LegacyParagraphConverter
    {
        /// <summary>
        /// Built once in the constructor on the importer's session and reused to save every
        /// converted form paragraph.
        /// </summary>
        private NGObjectController<NGPluginParagraphForm> controller;

        public LegacyParagraphConverterForm(LegacyProjectImporter projectImporter) : base(projectImporter)
        {
            this.controller = new NGObjectController<NGPluginParagraphForm>(projectImporter.Session);
        }

        /// <summary>
        /// Returns a result holding the single new paragraph for Form paragraphs, and null for
        /// every other paragraph type.
        /// </summary>
        public override LegacyParagraphConverterResults Convert(LegacyParagraph legacyParagraph, string parentUid, string pageUID)
        {
            switch (legacyParagraph.ParagraphType)
            {
                case LegacyParagraph.ParagraphTypes.Form:
                    {
                        LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
                        NGPluginParagraphForm paragraph = new NGPluginParagraphForm();

                        // Copies the shared paragraph properties from the legacy paragraph and
                        // attaches the parent UID before any form-specific field is filled.
                        this.SetDefaultProperties(legacyParagraph, paragraph, parentUid);

                        // Keyed by the radio tag's name attribute, so later radio tags with the
                        // same name find the item created by the first one.
                        Dictionary<string, NGFormItemRadio> radioGroups = new Dictionary<string, NGFormItemRadio>();
                        // Collects items in the order their tags appear; this order becomes the
                        // order of ItemsLeft.
                        List<NGFormItem> formItems = new List<NGFormItem>();
                        CCMLScript script = new CCMLScript(legacyParagraph.Text);
                        foreach (CCMLTag tag in script.GetAllTags())
                        {
                            if (tag.TagType == CCMLTag.TagTypes.Plain)
                            {
                                // Trimming spaces, tabs and line breaks means that whitespace
                                // between tags, such as a newline after a closing tag, yields no
                                // empty info item.
                                string text = tag.Text.Trim(new char[] { ' ', '\t', '\r', '\n' });
                                if (text != "")
                                {
                                    NGFormItemInfo info = new NGFormItemInfo
                                    {
                                        Caption = CCMLTag.PlainTextToHtml(text)
                                    };
                                    formItems.Add(info);
                                }
                            }

                            // Only "item" start tags are handled; end tags and any other tag names
                            // fall through and are ignored.
                            if (tag.TagType == CCMLTag.TagTypes.Start && tag.BaseTag == "item")
                            {
                                // Missing attributes default to "" or false, so an item with no
                                // type attribute matches no branch below and is dropped.
                                string type = tag.GetAttributeValue("type", "");
                                string name = tag.GetAttributeValue("name", "");
                                string caption = tag.GetAttributeValue("caption", "");
                                string value = tag.GetAttributeValue("value", "");
                                bool required = tag.GetAttributeValueBool("required", false);
                                bool validate = tag.GetAttributeValueBool("validate", false);
                                bool isChecked = tag.GetAttributeValueBool("checked", false);

                                // Gateway items add nothing to formItems; they only fill paragraph
                                // fields. Names other than the two below are ignored, and if a
                                // name repeats, the last value wins.
                                if (type == "gateway")
                                {
                                    if (name == "fgwemail")
                                    {
                                        paragraph.SendTo = value;
                                    }
                                    if (name == "fgwsubject")
                                    {
                                        paragraph.Subject = value;
                                    }
                                }

                                if (type == "text")
                                {
                                    // With the validate flag set, a text field becomes an email
                                    // item instead of a plain text item, keeping the same caption,
                                    // mandatory flag and default.
                                    if (validate)
                                    {
                                        NGFormItemEmail item = new NGFormItemEmail
                                        {
                                            Caption = caption,
                                            Mandatory = required,
                                            DefaultValue = value
                                        };
                                        formItems.Add(item);
                                    }
                                    else
                                    {
                                        NGFormItemText item = new NGFormItemText
                                        {
                                            Caption = caption,
                                            Mandatory = required,
                                            DefaultValue = value
                                        };
                                        formItems.Add(item);
                                    }
                                }

                                if (type == "textarea")
                                {
                                    NGFormItemTextArea item = new NGFormItemTextArea
                                    {
                                        Caption = caption,
                                        Mandatory = required,
                                        DefaultValue = value
                                    };
                                    formItems.Add(item);
                                }

                                if (type == "checkbox")
                                {
                                    // The checked attribute is stored as the string "true" or
                                    // "false", not as a bool.
                                    NGFormItemCheckBox item = new NGFormItemCheckBox
                                    {
                                        Caption = caption,
                                        Mandatory = required,
                                        DefaultValue = isChecked ? "true" : "false"
                                    };
                                    formItems.Add(item);
                                }

                                if (type == "upload")
                                {
                                    // Upload items take no default value, so any value attribute
                                    // is ignored.
                                    NGFormItemFile item = new NGFormItemFile
                                    {
                                        Caption = caption,
                                        Mandatory = required
                                    };
                                    formItems.Add(item);
                                }

                                if (type == "radio")
                                {
                                    // The first radio tag with a given name creates the item and
                                    // fixes its caption and mandatory flag. For example, three
                                    // tags named "size" produce one radio item with three options.
                                    // Radio tags with no name all share the "" key.
                                    if (!radioGroups.ContainsKey(name))
                                    {
                                        NGFormItemRadio item = new NGFormItemRadio
                                        {
                                            Caption = caption,
                                            Mandatory = required
                                        };
                                        formItems.Add(item);
                                        radioGroups[name] = item;
                                    }
                                    // Runs for every radio tag, the first one included, so each
                                    // tag adds exactly one option, marked default when its checked
                                    // attribute is true.
                                    radioGroups[name].Options.Add(new NGFormOption { Caption = caption, IsDefault = isChecked });
                                }

                                if (type == "header")
                                {
                                    NGFormItemHeadline item = new NGFormItemHeadline
                                    {
                                        Caption = caption
                                    };
                                    formItems.Add(item);
                                }
                            }
                        }
                        // Each item is stored as its string form, and all of them go into
                        // ItemsLeft.
                        foreach (NGFormItem formItem in formItems)
                        {
                            paragraph.ItemsLeft.Add(formItem.ToString());
                        }

                        // A recipient taken from the fgwemail gateway turns sending on and is also
                        // used as the sender address.
                        if (paragraph.SendTo != "")
                        {
                            paragraph.Send = true;
                            paragraph.From = paragraph.SendTo;
                        }

                        // Records the item count followed by ",0"; for example, four collected
                        // items give "4,0".
                        paragraph.PreviewData = $"{paragraph.ItemsLeft.Count},0";

                        this.controller.Save(paragraph, true, false, false, false, true);

                        results.Add(paragraph);
                        return results;
                    }
            }
            // Reached for any type other than Form.
            return null;
        }

    }
}
