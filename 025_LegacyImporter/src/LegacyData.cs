/*
 * Holds an imported backup in memory. A project has a root topic tree of topics, pages, paragraphs
 * and sidebars, flat picture and download lists, a key/value settings dictionary and a client
 * list. Lookups go through UidList.FindbyUid, which calls each item's virtual FindbyUid, so topics
 * and pages also search their children depth-first. LegacyProject.All and LegacyTopic.All flatten
 * the tree into one list. Product pages carry two helpers that are created when first read. Their
 * write-only Script setters walk CCMLScript tags until GetNextTag returns null:
 * LegacyProductSpecials reads params and specials, and LegacyVariations fills a fixed 32-by-32
 * grid of LegacyVariation cells.
 */
using System;
using System.Globalization;
using System.Collections.Generic;

namespace LegacyImporter
{
	// represents the entire backup
	public class LegacyProject
	{
		/// <summary>
		/// Cache for IsShop: null until the property is first read, then it holds the result of
		/// that single scan.
		/// </summary>
		bool? isShop = null;

		public LegacyTopic Home { get; private set; }

		public UidList<LegacyPicture> Pictures { get; private set; }

		public UidList<LegacyDownload> Downloads { get; private set; }

		public LegacySystem System { get; private set; }

		public string Folder { get; internal set; }

		public List<LegacyClient> Clients { get; set; }

		// conctructor
		public LegacyProject()
		{
			// Home, Pictures, Downloads and System have private setters, so once built here they
			// stay non-null and callers fill them in place.
			Home = new LegacyTopic();

			Pictures = new UidList<LegacyPicture>();
			Downloads = new UidList<LegacyDownload>();

			System = new LegacySystem();

			Clients = new List<LegacyClient>();
		}

		// flattens the entire tree
		public List<LegacyObject> All
		{
			get
			{
				// Order is pictures, then downloads, then the topic tree in pre-order. Sidebar
				// paragraphs are not part of Home.All, so they do not appear here even though
				// FindByUid can find them.
				List<LegacyObject> all = new List<LegacyObject>();

				all.AddRange(Pictures);
				all.AddRange(Downloads);
				all.AddRange(Home.All);

				return all;
			}
		}

		// returns the first object matching the UID
		public LegacyObject FindByUid(string uid)
		{
			LegacyObject o = null;
			// Search order decides the winner when UIDs repeat: the topic tree first (sidebars
			// included), then pictures, then downloads. A UID found nowhere gives null.
			o = Home.FindbyUid(uid);
			if (o != null)
				return o;

			o = Pictures.FindbyUid(uid);
			if (o != null)
				return o;

			o = Downloads.FindbyUid(uid);
			if (o != null)
				return o;

			return null;
		}

		// returns TRUE if a page of type "product" has been found.
		public bool IsShop
		{
			get
			{
				// The scan runs only on the first read, so pages added or retyped afterwards do
				// not change the cached answer.
				if (isShop == null)
				{
					isShop = false;

					// Stops at the first product page; with no pages at all the result stays
					// false.
					foreach (LegacyObject o in All)
					{
						LegacyPage page = o as LegacyPage;
						if (page != null)
						{
							if (page.PageType == LegacyPage.PageTypes.Product)
							{
								isShop = true;
								break;
							}
						}
					}
				}
				return (bool)isShop;
			}
		}
	}

	// represents all backup project settings
	public class LegacySystem : Dictionary<string, string>
	{
		/// <summary>
		/// Keys for the project settings; lookups use the dictionary's default comparer, so they
		/// are case-sensitive.
		/// </summary>
		const string ValueCaption = "caption";
		const string ValueMyMailFrom = "mymailfrom";
		const string ValueMyMailName = "mymailname";

		public string Caption
		{
			get
			{
				// A missing key yields an empty string instead of the KeyNotFoundException the
				// indexer would throw; the two properties below work the same way.
				if (!ContainsKey(ValueCaption))
					return "";
				return this[ValueCaption];
			}
		}

		public string MyMailFrom
		{
			get
			{
				if (!ContainsKey(ValueMyMailFrom))
					return "";
				return this[ValueMyMailFrom];
			}
		}

		public string MyMailName
		{
			get
			{
				if (!ContainsKey(ValueMyMailName))
					return "";
				return this[ValueMyMailName];
			}
		}
	}

	// base object for all backup objects: topic, page, paragraph or picture.
	public abstract class LegacyObject
	{
		public enum EntryTypes
		{
			Topic = 1,
			Page = 2,
			Paragraph = 3,
			Picture = 4,
			Download = 5,
			// Sidebar Types
			Sidebar = 7
		}

		public enum ZoomModes
		{
			Zoom = 1,
			NoZoom = 2,
			Link = 3
		}

		public static EntryTypes EntryType { get; protected set; }

		public string Uid { get; set; }

		public string UidParent { get; set; }

		/// <summary>
		/// UidIndex is matched against this topic's Pages by LegacyTopic.IndexPage.
		/// </summary>
		public string UidIndex { get; set; }

		public string UidPicture { get; set; }

		public string Caption { get; set; }

		public string Summary { get; set; }

		public string Filename { get; set; }

		public string Text { get; set; }

		public bool Visible { get; set; }

		public bool ServerScript { get; set; }

		public ZoomModes ZoomMode { get; set; }

		public string ZoomUrl { get; set; }

		public string ZoomUid { get; set; }

		public string Folder { get; set; }

		public string MetaDescription { get; set; }

		public string MetaKeywords { get; set; }

		// all additional properties
		public Dictionary<string, string> AdvancedProperties { get; private set; }

		/// <summary>
		/// returns the value for a given dictionary key or the defaultValue
		/// </summary>
		/// <param name="key">dictionary key to look for</param>
		/// <param name="defaultValue">value to be returned if the value has not been set</param>
		/// <returns>the value or the default value</returns>
		public string QueryAdvancedProperty(string key, string defaultValue = "")
		{
			// An absent key returns defaultValue, while a key that is present returns its stored
			// value even if that is empty; a null key makes ContainsKey throw
			// ArgumentNullException.
			if (!AdvancedProperties.ContainsKey(key))
			{
				return defaultValue;
			}
			else
			{
				return AdvancedProperties[key];
			}
		}

		// constructor
		public LegacyObject()
		{
			// Every string starts empty and Visible starts true, so an imported object that lacks
			// a field still carries a usable value.
			Uid = "";
			UidParent = "";
			UidIndex = "";
			UidPicture = "";
			Caption = "";
			Summary = "";
			Filename = "";
			Text = "";
			Visible = true;
			ServerScript = false;
			ZoomMode = ZoomModes.Zoom;
			ZoomUrl = "";
			ZoomUid = "";
			MetaDescription = "";
			MetaKeywords = "";
			Folder = "";
			AdvancedProperties = new Dictionary<string, string>();
		}

		public virtual LegacyObject FindbyUid(string uid)
		{
			// Compares only this object's own UID with ordinal string equality; LegacyTopic and
			// LegacyPage override this to descend into their children.
			if (Uid == uid)
				return this;
			return null;
		}
	}

	// generic list of LegacyObjects
	public class UidList<T> : List<T> where T : LegacyObject
	{
		public T this[string uid]
		{
			get
			{
				// Returns the first element whose Uid matches, or null when none does, since
				// List.Find yields default(T) and T is a class.
				return Find(delegate (T obj)
				{
					return (obj.Uid == uid);
				});
			}
		}

		public LegacyObject FindbyUid(string uid)
		{
			LegacyObject o = null;
			// Unlike the indexer, this asks each element to search itself, so nested topics and
			// pages also match UIDs among their descendants; list order decides which hit comes
			// back.
			foreach (T obj in this)
			{
				o = obj.FindbyUid(uid);
				if (o != null)
					return o;
			}
			return null;
		}
	}

	// topic object
	public class LegacyTopic : LegacyObject
	{
		public UidList<LegacyTopic> Topics { get; private set; }

		public UidList<LegacyPage> Pages { get; private set; }

		/// <summary>
		/// Sidebar paragraphs are searched by FindbyUid but left out of All.
		/// </summary>
		public UidList<LegacyParagraph> Sidebar { get; private set; }

		// Indicates a sidebar structure
		public bool HasSidebar { get; set; }

		// constructor

		public LegacyTopic()
		{
			Topics = new UidList<LegacyTopic>();
			Pages = new UidList<LegacyPage>();
			Sidebar = new UidList<LegacyParagraph>();
		}

		static LegacyTopic()
		{
			EntryType = EntryTypes.Topic;
		}

		// returns the index page
		public LegacyPage IndexPage
		{
			get
			{
				// Looks only among this topic's direct pages, not subtopics; null when no page has
				// the UidIndex value.
				return Pages[UidIndex];
			}
		}

		// finds the object with the uid in child elements
		public override LegacyObject FindbyUid(string uid)
		{
			LegacyObject o = null;
			// Checks itself first, then subtopics recursively, then pages with their paragraphs,
			// then sidebar paragraphs; the first hit returns at once.
			o = base.FindbyUid(uid);
			if (o != null)
				return o;

			o = Topics.FindbyUid(uid);
			if (o != null)
				return o;

			o = Pages.FindbyUid(uid);
			if (o != null)
				return o;

			o = Sidebar.FindbyUid(uid);
			if (null != o)
				return o;

			return null;
		}

		// flattens the topic hierarchy
		public List<LegacyObject> All
		{
			get
			{
				// Pre-order walk. For a topic with subtopic T and page P holding paragraph X, the
				// result is this topic, T and its contents, P, then X.
				List<LegacyObject> all = new List<LegacyObject>();
				all.Add(this);
				foreach (LegacyTopic topic in Topics)
					all.AddRange(topic.All);
				foreach (LegacyPage page in Pages)
					all.AddRange(page.All);
				return all;
			}
		}
	}

	// page object
	public class LegacyPage : LegacyObject
	{
		private LegacyVariations variations;
		public LegacyVariations Variations
		{
			get
			{
				// Created on first access, so pages that never need variations do not allocate the
				// 32-by-32 grid; the getter never returns null.
				if (variations == null)
					variations = new LegacyVariations();
				return variations;
			}
		}

		private LegacyProductSpecials productSpecials;
		public LegacyProductSpecials ProductSpecials
		{
			get
			{
				if (productSpecials == null)
					productSpecials = new LegacyProductSpecials();
				return productSpecials;
			}
		}

		public enum PageTypes
		{
			Page = 1,
			Product = 2
		}

		public PageTypes PageType { get; set; }

		/// <summary>
		/// For example, 1999 stands for 19.99 net.
		/// </summary>
		public int Price { get; set; } // Net price in cents (no fraction of cents)

		/// <summary>
		/// Example: 1900 basis points is 19 percent.
		/// </summary>
		public int Vat { get; set; } // Rate in basis points

		public string ProductID { get; set; }

		public string Unit { get; set; }

		public int Weight { get; set; } // in g

		public int MinQuantity { get; set; }

		public int MaxQuantity { get; set; }

		public DateTime SaleFrom { get; set; }

		public DateTime SaleTo { get; set; }

		public int SalePrice { get; set; } // relative Discount in cents

		public int BoxQuantity { get; set; }

		public string BoxUnit { get; set; }

		public int BaseQuantity { get; set; }

		public string BaseUnit { get; set; }

		public int BaseFactor { get; set; }

		public UidList<LegacyParagraph> Paragraphs { get; private set; }

		// constructor
		public LegacyPage()
		{
			Paragraphs = new UidList<LegacyParagraph>();
			PageType = PageTypes.Page;
			Price = 0; // Net Price
			Vat = 0;
			ProductID = "";
			Unit = "";
			Weight = 0;
			MinQuantity = 0;
			MaxQuantity = 0;
			// MinValue and MaxValue leave the sale window open at both ends.
			SaleFrom = DateTime.MinValue;
			SaleTo = DateTime.MaxValue;
			SalePrice = 0;
			BoxQuantity = 0;
			BoxUnit = "";
			BaseQuantity = 0;
			BaseUnit = "";
			BaseFactor = 0;
		}

		static LegacyPage()
		{
			EntryType = EntryTypes.Page;
		}

		// finds the object with the uid in child elements
		public override LegacyObject FindbyUid(string uid)
		{
			LegacyObject o = null;
			o = base.FindbyUid(uid);
			if (o != null)
				return o;

			// Paragraphs use the base FindbyUid, so each paragraph matches only its own UID.
			o = Paragraphs.FindbyUid(uid);
			if (o != null)
				return o;

			return null;
		}

		// flattens the topic hierarchy
		public List<LegacyObject> All
		{
			get
			{
				// Only one level deep: the page followed by its paragraphs in list order.
				List<LegacyObject> all = new List<LegacyObject>();
				all.Add(this);
				all.AddRange(Paragraphs);
				return all;
			}
		}
	}

	// paragraph object
	public class LegacyParagraph : LegacyObject
	{
		public enum ParagraphTypes
		{
			Text = 1,
			Picture = 2,
			Table = 3,
			List = 4,
			Teaser = 5,
			Form = 6,
			Html = 7,
			Movie = 8,
			Buy = 9,
			Plugin = 10,
			Alias = 11,
			Tab = 12
		}

		public ParagraphTypes ParagraphType { get; set; }

		static LegacyParagraph()
		{
			EntryType = EntryTypes.Paragraph;
		}

		public LegacyParagraph()
		{
			ParagraphType = ParagraphTypes.Text;
		}
	}

	// picture object
	public class LegacyPicture : LegacyObject
	{
		static LegacyPicture()
		{
			EntryType = EntryTypes.Picture;
		}
	}

	// the product settings object with downloaduid, isservice and list of specials
	public class LegacyProductSpecials
	{
		/// <summary>
		/// Tag prefix passed to CCMLScript for these scripts. The two param names below set
		/// DownloadUID and IsService; special tags describe extra entries.
		/// </summary>
		private const string PREFIX_PARAGRAPH = "pg.";
		private const string TAG_PARAM = "param";
		private const string ATTRIBUTE_NAME = "name";
		private const string ATTRIBUTE_VALUE = "value";
		private const string VALUE_UID_DOWNLOAD = "uiddownload";
		private const string VALUE_IS_SERVICE = "isservice";

		// Specials
		private const string VALUE_TEXT = "text";
		private const string VALUE_CHECK = "check";
		private const string VALUE_COMBO = "combo";
		private const string TAG_SPECIAL = "special";
		private const string ATTRIBUTE_CAPTION = "caption";
		private const string ATTRIBUTE_PRICE = "price";
		private const string ATTRIBUTE_VAT = "vat";
		private const string ATTRIBUTE_MAXLEN = "maxlen";
		private const string ATTRIBUTE_COMBOITEMS = "comboitems";
		private const string ATTRIBUTE_TYPE = "type";

		public string DownloadUID { get; set; }

		public bool IsService { get; set; }

		public List<LegacyProductSpecial> Specials { get; private set; }

		// constructor
		public LegacyProductSpecials()
		{
			DownloadUID = "";
			IsService = false;

			Specials = new List<LegacyProductSpecial>();
		}

		public string Script
		{
			set
			{
				// Null or empty input leaves every property as it was. Specials is never cleared,
				// so assigning a second script appends its entries after the first script's.
				if (!string.IsNullOrEmpty(value))
				{
					CCMLScript script = new CCMLScript(value, PREFIX_PARAGRAPH);

					CCMLTag tag = script.GetNextTag();
					while (tag != null)
					{
						// Only start tags are read; end tags and other tag names are skipped, and
						// a param tag whose name matches neither key is ignored.
						if (tag.TagType == CCMLTag.TagTypes.Start)
						{
							if (tag.BaseTag == TAG_PARAM)
							{
								string name = tag.GetAttributeValue(ATTRIBUTE_NAME, "");
								if (name == VALUE_UID_DOWNLOAD)
									DownloadUID = tag.GetAttributeValue(ATTRIBUTE_VALUE, "");
								else if (name == VALUE_IS_SERVICE)
									IsService = tag.GetAttributeValueBool(ATTRIBUTE_VALUE, false);
							}
							
							else if (tag.BaseTag == TAG_SPECIAL)
							{
								// Each special tag adds one entry. Missing attributes fall back to
								// an empty caption, zero price, zero VAT, zero length and type
								// Text. Price and Vat are stored as read, without scaling.
								Specials.Add(new LegacyProductSpecial
								{
									Caption = tag.GetAttributeValue(ATTRIBUTE_CAPTION, ""),
									Price = tag.GetAttributeValueDouble(ATTRIBUTE_PRICE, 0D),
									Vat = tag.GetAttributeValueDouble(ATTRIBUTE_VAT, 0D),
									MaxLen = tag.GetAttributeValueInt(ATTRIBUTE_MAXLEN, 0),
									SpecialType = ParseSpecialType(tag.GetAttributeValue(ATTRIBUTE_TYPE, "")),
									ComboItems = ParseComobItems(tag.GetAttributeValue(ATTRIBUTE_COMBOITEMS, ""))
								});
							}
						}
						tag = script.GetNextTag();
					}
				}
			}
		}

		private List<LegacyComboItem> ParseComobItems(string value)
		{
			List<LegacyComboItem> comboItems = new List<LegacyComboItem>();

			// Entries are separated by "||" and each entry is split on "|" into caption and price.
			// Example: "Red|1.5||Blue|2" gives Red at 1.5 and Blue at 2. An entry without exactly
			// two parts, such as "Green" or "a|b|c", is dropped.
			string[] items = value.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string item in items)
			{
				string[] parts = item.Split('|');
				if (parts.Length == 2)
				{
					string caption = parts[0];
					double price = 0;
					// Parsed with the invariant culture, so '.' is the decimal point; a price that
					// fails to parse leaves 0, because TryParse sets the out value to zero on
					// failure.
					double.TryParse(parts[1], NumberStyles.Any, CultureInfo.InvariantCulture, out price);

					comboItems.Add(new LegacyComboItem { Caption = caption, Price = price });
				}
			}

			return comboItems;
		}

		private LegacyProductSpecial.SpecialTypes ParseSpecialType(string value)
		{
			// Only the exact strings "check" and "combo" select those types; anything else,
			// including a missing attribute, becomes Text.
			if (value == VALUE_CHECK)
				return LegacyProductSpecial.SpecialTypes.Check;
			else if (value == VALUE_COMBO)
				return LegacyProductSpecial.SpecialTypes.Combo;
			return LegacyProductSpecial.SpecialTypes.Text;
		}
	}

	// a specials entry
	public class LegacyProductSpecial
	{
		public enum SpecialTypes
		{
			Text = 1,
			Combo = 2,
			Check = 3,
		}

		public string Caption { get; set; }

		public SpecialTypes SpecialType { get; set; }

		public double Price { get; set; }

		public double Vat { get; set; }

		public int MaxLen { get; set; }

		public List<LegacyComboItem> ComboItems { get; set; }

		public LegacyProductSpecial()
		{
			Caption = "";
			SpecialType = SpecialTypes.Text;
			Price = 0;
			Vat = 0;
			MaxLen = 0;
			ComboItems = new List<LegacyComboItem>();
		}
	}

	// a combo item
	public class LegacyComboItem
	{
		public string Caption { get; set; }

		public double Price { get; set; }
	}

	// represents the variations plugin
	public class LegacyVariations
	{
		private const string PREFIX_VR = "vr:";
		/// <summary>
		/// Grid limits: two attributes, 32 values per attribute and five rebate tiers per cell.
		/// MAX_REBATES matches the five-slot arrays built in LegacyVariation.
		/// </summary>
		private const int MAX_ATTRIBUTES = 2;
		private const int MAX_VALUES = 32;
		private const int MAX_REBATES = 5;
		private const string TAG_ATTRIBUTE = "attribute";
		private const string TAG_ATTRIBUTESET = "attributeset";
		private const string TAG_REBATESET = "rebateset";
		private const string TAG_REBATE = "rebate";
		private const string TAG_VALUE = "value";
		private const string TAG_STATUS = "status";
		private const string TAG_VARIATION = "var";
		private const string TAG_DEFAULTA = "defaulta";
		private const string TAG_DEFAULTB = "defaultb";
		private const string TAG_TR = "tr";
		private const string TAG_TD = "td";
		private const string ATTRIBUTE = "value";
		private const string ATTRIBUTE_VALUE = "value";
		private const string ATTRIBUTE_COUNT = "count";
		private const string ATTRIBUTE_PRICE = "price";
		private const string ATTRIBUTE_FROM = "from";
		private const string ATTRIBUTE_TYPE = "type";
		private const string ATTRIBUTE_MODE = "mode";
		private const string ATTRIBUTE_STOCKSERVER = "stockserver";
		private const string ATTRIBUTE_STATUSZERO = "statuszero";
		private const string ATTRIBUTE_ID = "id";
		private const string ATTRIBUTE_WEIGHT = "weight";
		private const string VALUE_DETAILS = "details";
		private const string VALUE_NA = "na";
		private const string VALUE_ABSOLUTE = "absolute";
		private const string VALUE_RELATIVE = "relative";
		private const string VALUE_PERCENT = "percent";
		private const string VALUE_GREEN = "green";
		private const string VALUE_YELLOW = "yellow";
		private const string VALUE_RED = "red";

		public int DefaultA { get; set; }

		public int DefaultB { get; set; }

		public int AttributeCount { get; set; }

		/// <summary>
		/// Cells are indexed [column, row]. The parser moves the column on closing td tags and the
		/// row on closing tr tags.
		/// </summary>
		public LegacyVariation[,] Variation { get; private set; }

		public string[] Caption { get; private set; }

		public int[] ValueCount { get; private set; }

		/// <summary>
		/// Indexed [value, attribute], while Caption and ValueCount take the attribute index alone.
		/// </summary>
		public string[,] Value { get; private set; }

		public LegacyVariations()
		{
			DefaultA = 0;
			DefaultB = 0;
			AttributeCount = 0;
			// Every cell is filled up front, so the parser can write to any cell without null
			// checks.
			Variation = new LegacyVariation[MAX_VALUES, MAX_VALUES];
			for (int i = 0; i < MAX_VALUES; i++)
				for (int j = 0; j < MAX_VALUES; j++)
					Variation[i, j] = new LegacyVariation();
			ValueCount = new int[MAX_ATTRIBUTES];
			Caption = new string[MAX_ATTRIBUTES];
			for (int i = 0; i < MAX_ATTRIBUTES; i++)
			{
				ValueCount[i] = 0;
				Caption[i] = "";
			}
			Value = new string[MAX_VALUES, MAX_ATTRIBUTES];
			for (int i = 0; i < MAX_VALUES; i++)
				for (int j = 0; j < MAX_ATTRIBUTES; j++)
					Value[i, j] = "";
		}

		public string Script
		{
			set
			{
				if (value != "")
				{
					CCMLScript Script = new CCMLScript(value, PREFIX_VR);
					// nAttributes and nRebates start at -1 because each matching tag increments
					// before use, which puts the first attribute or rebate at index 0. nColumn and
					// nRow form the cursor into Variation.
					int nAttributes = -1;
					int nRebates = -1;
					int nColumn = 0;
					int nRow = 0;
					CCMLTag Tag = Script.GetNextTag();
					while (Tag != null)
					{
						if (Tag.TagType == CCMLTag.TagTypes.Start)
						{
							if (Tag.BaseTag == TAG_DEFAULTA)
							{ // set default attribute a
								DefaultA = Tag.GetAttributeValueInt(ATTRIBUTE_VALUE, 0);
							}
							else if (Tag.BaseTag == TAG_DEFAULTB)
							{ // set default attribute b
								DefaultB = Tag.GetAttributeValueInt(ATTRIBUTE_VALUE, 0);
							}
							else if (Tag.BaseTag == TAG_ATTRIBUTESET)
							{
								AttributeCount = Tag.GetAttributeValueInt(ATTRIBUTE_COUNT, 0);
							}
							else if (Tag.BaseTag == TAG_ATTRIBUTE)
							{
								nAttributes++;
								// break leaves the whole tag loop, not just this branch, so a
								// third attribute tag ends parsing and every later tag is ignored.
								if (nAttributes < MAX_ATTRIBUTES)
									Caption[nAttributes] = Tag.GetAttributeValue(ATTRIBUTE_VALUE, "");
								else
									break; // too many attribute tags found
							}
							else if (Tag.BaseTag == TAG_VALUE)
							{
								// Values belong to the most recent attribute tag. The count rises
								// before storing, so the n-th value lands at index n-1. Example:
								// two value tags after the first attribute give ValueCount[0] = 2,
								// with Value[0,0] and Value[1,0] set. A 33rd value also ends the
								// whole loop.
								if (ValueCount[nAttributes] >= MAX_VALUES)
									break; // too many value tags found
								ValueCount[nAttributes]++;
								Value[ValueCount[nAttributes] - 1, nAttributes] = Tag.GetAttributeValue(ATTRIBUTE_VALUE, "");
							}
							else if (Tag.BaseTag == TAG_REBATESET)
							{
								// A rebateset clears the five rebate slots of the current cell and
								// restarts the tier counter, so the rebate tags that follow fill
								// slots from 0 upward.
								for (int i = 0; i < MAX_REBATES; i++)
								{
									Variation[nColumn, nRow].RebateFrom[i] = 0;
									Variation[nColumn, nRow].RebatePriceValue[i] = 0;
									Variation[nColumn, nRow].RebatePriceMode[i] = LegacyVariation.PriceModes.Keep;
								}
								nRebates = -1;
							}
							else if (Tag.BaseTag == TAG_REBATE)
							{
								nRebates++;
								// Rebate tags past the fifth are skipped without stopping the
								// parse.
								if (nRebates < MAX_REBATES)
								{
									Variation[nColumn, nRow].RebateFrom[nRebates] = Tag.GetAttributeValueInt(ATTRIBUTE_FROM, 0);
									if (Tag.GetAttributeValue(ATTRIBUTE_MODE, "") == VALUE_ABSOLUTE)
									{
										Variation[nColumn, nRow].RebatePriceMode[nRebates] = LegacyVariation.PriceModes.Absolute;
										// Price attributes are divided by 100, so price="250"
										// becomes 2.5; absolute, relative and percent modes all
										// scale this way. An unknown or missing mode gives Keep
										// with value 0.
										Variation[nColumn, nRow].RebatePriceValue[nRebates] = Tag.GetAttributeValueDouble(ATTRIBUTE_PRICE, 0) / 100;
									}
									else if (Tag.GetAttributeValue(ATTRIBUTE_MODE, "") == VALUE_RELATIVE)
									{
										Variation[nColumn, nRow].RebatePriceMode[nRebates] = LegacyVariation.PriceModes.Relative;
										Variation[nColumn, nRow].RebatePriceValue[nRebates] = Tag.GetAttributeValueDouble(ATTRIBUTE_PRICE, 0) / 100;
									}
									else if (Tag.GetAttributeValue(ATTRIBUTE_MODE, "") == VALUE_PERCENT)
									{
										Variation[nColumn, nRow].RebatePriceMode[nRebates] = LegacyVariation.PriceModes.Percent;
										Variation[nColumn, nRow].RebatePriceValue[nRebates] = Tag.GetAttributeValueDouble(ATTRIBUTE_PRICE, 0) / 100;
									}
									else
									{
										Variation[nColumn, nRow].RebatePriceMode[nRebates] = LegacyVariation.PriceModes.Keep;
										Variation[nColumn, nRow].RebatePriceValue[nRebates] = 0;
									}
								}
							}
							else if (Tag.BaseTag == TAG_STATUS)
							{
								// Three separate checks. A value other than red, yellow or green
								// leaves the cell's status unchanged: Green from the constructor,
								// unless an earlier tag set it.
								if (Tag.GetAttributeValue(ATTRIBUTE_VALUE, "") == VALUE_RED)
									Variation[nColumn, nRow].Status = LegacyVariation.Statuses.Red;
								if (Tag.GetAttributeValue(ATTRIBUTE_VALUE, "") == VALUE_YELLOW)
									Variation[nColumn, nRow].Status = LegacyVariation.Statuses.Yellow;
								if (Tag.GetAttributeValue(ATTRIBUTE_VALUE, "") == VALUE_GREEN)
									Variation[nColumn, nRow].Status = LegacyVariation.Statuses.Green;
							}
							else if (Tag.BaseTag == TAG_VARIATION)
							{
								// Only type "details" reads price, ID and weight. "na" and any
								// other type change just VariationType and keep the cell's earlier
								// price data.
								if (Tag.GetAttributeValue(ATTRIBUTE_TYPE, "") == VALUE_DETAILS)
								{
									Variation[nColumn, nRow].VariationType = LegacyVariation.VariationTypes.Details;
									if (Tag.GetAttributeValue(ATTRIBUTE_MODE, "") == VALUE_ABSOLUTE)
									{
										Variation[nColumn, nRow].PriceMode = LegacyVariation.PriceModes.Absolute;
										Variation[nColumn, nRow].PriceValue = Tag.GetAttributeValueDouble(ATTRIBUTE_PRICE, 0) / 100;
									}
									else if (Tag.GetAttributeValue(ATTRIBUTE_MODE, "") == VALUE_RELATIVE)
									{
										Variation[nColumn, nRow].PriceMode = LegacyVariation.PriceModes.Relative;
										Variation[nColumn, nRow].PriceValue = Tag.GetAttributeValueDouble(ATTRIBUTE_PRICE, 0) / 100;
									}
									else if (Tag.GetAttributeValue(ATTRIBUTE_MODE, "") == VALUE_PERCENT)
									{
										Variation[nColumn, nRow].PriceMode = LegacyVariation.PriceModes.Percent;
										Variation[nColumn, nRow].PriceValue = Tag.GetAttributeValueDouble(ATTRIBUTE_PRICE, 0) / 100;
									}
									else
									{
										Variation[nColumn, nRow].PriceMode = LegacyVariation.PriceModes.Keep;
										Variation[nColumn, nRow].PriceValue = 0;
									}
									Variation[nColumn, nRow].ID = Tag.GetAttributeValue(ATTRIBUTE_ID, "");
									// Weight is divided by 1000, so weight="1500" becomes 1.5.
									Variation[nColumn, nRow].Weight = Tag.GetAttributeValueDouble(ATTRIBUTE_WEIGHT, 0) / 1000;
								}
								else if (Tag.GetAttributeValue(ATTRIBUTE_TYPE, "") == VALUE_NA)
								{
									Variation[nColumn, nRow].VariationType = LegacyVariation.VariationTypes.NotAvailable;
								}
								else
								{
									Variation[nColumn, nRow].VariationType = LegacyVariation.VariationTypes.Basic;
								}
							}
						}
						else if (Tag.TagType == CCMLTag.TagTypes.End)
						{
							// Closing tags move the cursor: a closing td steps to the next column,
							// a closing tr to the next row and back to column 0. Both stop at
							// index 31, so extra cells or rows keep writing into the last one.
							// Example: two closed td tags then a closed tr leave nColumn 0 and
							// nRow 1.
							if (Tag.BaseTag == TAG_TR)
							{
								if (nRow < (MAX_VALUES - 1))
								{
									nRow++;
									nColumn = 0;
								}
							}
							else if (Tag.BaseTag == TAG_TD)
							{
								if (nColumn < (MAX_VALUES - 1))
									nColumn++;
							}
						}
						Tag = Script.GetNextTag();
					}
				}
			}
		}
	}

	// represents a variation
	public class LegacyVariation
	{
		public enum PriceModes
		{
			Absolute = 0,
			Relative = 1,
			Percent = 2,
			Keep = 3,
			Error = 4
		}

		public enum Statuses
		{
			Red = 0,
			Yellow = 1,
			Green = 2
		}

		public enum VariationTypes
		{
			Basic = 0,
			NotAvailable = 1,
			Details = 2
		}

		public VariationTypes VariationType { get; set; }

		public double PriceValue { get; set; }

		public PriceModes PriceMode { get; set; }

		public string ID { get; set; }

		public Statuses Status { get; set; }

		public double Weight { get; set; }

		public PriceModes[] RebatePriceMode { get; set; }

		public double[] RebatePriceValue { get; set; }

		public double[] RebateFrom { get; set; }

		public LegacyVariation()
		{
			VariationType = VariationTypes.Basic;
			PriceValue = 0d;
			PriceMode = PriceModes.Keep;
			ID = "";
			Weight = 0D;
			Status = Statuses.Green;
			// Five rebate tiers, matching MAX_REBATES in LegacyVariations. Each tier starts as
			// Keep with zero threshold and value, so tiers a script never sets stay that way.
			RebatePriceMode = new PriceModes[5];
			RebatePriceValue = new double[5];
			RebateFrom = new double[5];
			for (int i = 0; i < 5; i++)
			{
				RebatePriceMode[i] = PriceModes.Keep;
				RebatePriceValue[i] = 0;
				RebateFrom[i] = 0;
			}
		}
	}
}
