/*
 * Turns legacy plugin paragraphs into new paragraph objects while a project is imported. Convert
 * parses the paragraph's CCML text and finds the first plugin tag whose uid it knows. It hands the
 * parsed script to one per-plugin converter. That converter reads param, picture, item and similar
 * tags, fills a new paragraph, saves it through a controller bound to ProjectImporter.Session and
 * returns it in a results list. Picture, page and link references are resolved through
 * ProjectImporter.Matches, and references without a match are skipped. Controllers are created
 * lazily, cached in fields and in several cases shared between converters.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

using LegacyImporter;
using ZalvaRo;

// references
// ----------
// ZalvaRoConnector.dll
// NGPluginPageDefault.dll
// System.Xml.Linq.dll

// plugins (further references)
// ----------------------------

using NGPluginPageDefaultNS;
using NGPluginParagraphBannerNS;
using NGPluginParagraphFlexMatrixNS;
using NGPluginParagraphSlideShowNS;
using NGPluginParagraphPictureMatrixNS;
using NGPluginParagraphCarouselNS;
using NGPluginParagraphSitemapNS;
using NGPluginParagraphListNS;
using NGPluginParagraphTextNS;
using NGPluginParagraphYouTubeNS;
using NGPluginParagraphCounterNS;
using NGPluginParagraphPictureNS;
using NGPluginParagraphAudioNS;
using NGPluginParagraphVideoNS;
using NGPluginParagraphLiquidGalleryNS;
using NGPluginParagraphTouchSliderNS;
using NGPluginParagraphTouchSliderXXLNS;
using NGPluginParagraphSliderNS;
using NGPluginParagraphPanoramaBandNS;
using NGPluginParagraphFlowSliderNS;
using NGPluginParagraphParallaxNS;
using NGPluginParagraphKaleidoscopeNS;
using NGPluginParagraphPicturesNS;
using NGPluginParagraphEndlessSliderNS;
using NGPluginParagraphTextPictureSplitNS;
using NGPluginParagraphFactsNS;
using NGPluginParagraphFactPanoNS;
using NGPluginParagraphTeaserNS;
using NGPluginParagraphShopTeaserNS;
using NGPluginParagraphHTMLNS;
using NGPluginParagraphPHPNS;
using NGPluginParagraphTableNS;
using NGPluginParagraphShopCartNS;
using NGPluginParagraphShopCustomerNS;
using NGPluginParagraphShopShippingAddressNS;
using NGPluginParagraphShopShippingNS;
using NGPluginParagraphShopPaymentNS;
using NGPluginParagraphShopConfirmNS;
using NGPluginParagraphShopAccountNS;

namespace LegacyImporter {
  /// <summary>
  /// Adds plugin-specific conversion on top of LegacyParagraphConverter. The base supplies
  /// ProjectImporter and SetDefaultProperties, which most converters below call before they fill
  /// their plugin-specific fields.
  /// </summary>
  public class LegacyParagraphConverterPlugin : LegacyParagraphConverter {

    // Here is the code for the variouis specialized paragraph converters:

    NGObjectController<NGPluginParagraphBanner> controllerBanner;
    /// <summary>
    /// There is one controller per paragraph class. Each is created on first use from
    /// ProjectImporter.Session and kept for every later paragraph of that class. controllerText,
    /// controllerList, controllerPictures and controllerSlideShow are each used by two converters,
    /// so whichever of them runs first creates the shared instance.
    /// </summary>
    NGObjectController<NGPluginParagraphFlexMatrix> controllerFlexMatrix;
    NGObjectController<NGPluginParagraphSlideShow> controllerSlideShow;
    NGObjectController<NGPluginParagraphPictureMatrix> controllerPictureMatrix;
    NGObjectController<NGPluginParagraphCarousel> controllerCarousel;
    NGObjectController<NGPluginParagraphSitemap> controllerSitemap;
    NGObjectController<NGPluginParagraphList> controllerList;
    NGObjectController<NGPluginParagraphText> controllerText;
    NGObjectController<NGPluginParagraphYouTube> controllerYouTube;
    NGObjectController<NGPluginParagraphCounter> controllerCounter;
    NGObjectController<NGPluginParagraphPicture> controllerPicture;
    NGObjectController<NGPluginParagraphAudio> controllerAudio;
    NGObjectController<NGPluginParagraphVideo> controllerVideo;
    NGObjectController<NGPluginParagraphLiquidGallery> controllerLiquidGallery;
    NGObjectController<NGPluginParagraphTouchSlider> controllerTouchSlider;
    NGObjectController<NGPluginParagraphTouchSliderXXL> controllerTouchSliderXXL;
    NGObjectController<NGPluginParagraphSlider> controllerSlider;
    NGObjectController<NGPluginParagraphPanoramaBand> controllerPanoramaBand;
    NGObjectController<NGPluginParagraphFlowSlider> controllerFlowSlider;
    NGObjectController<NGPluginParagraphParallax> controllerParallax;
    NGObjectController<NGPluginParagraphKaleidoscope> controllerKaleidoscope;
    NGObjectController<NGPluginParagraphPictures> controllerPictures;
    NGObjectController<NGPluginParagraphEndlessSlider> controllerEndlessSlider;
    NGObjectController<NGPluginParagraphTextPictureSplit> controllerTextPictureSplit;
    NGObjectController<NGPluginParagraphFacts> controllerFacts;
    NGObjectController<NGPluginParagraphFactPano> controllerFactPano;
    NGObjectController<NGPluginParagraphTeaser> controllerTeaser;
    /// <summary>
    /// Created on the first shop-teaser conversion that takes the shop path and reused after that.
    /// It keeps its own session reference and its own shop teaser controller.
    /// </summary>
    ShopTeaserHelper shopTeaserHelper;

    /// <summary>
    /// Nothing is prepared here; every controller and the shop teaser helper are created on demand
    /// by the converter that first needs them.
    /// </summary>
    public LegacyParagraphConverterPlugin(LegacyProjectImporter projectImporter) : base(projectImporter) {
    }

    // *******************************************
    // Plugin-specific paragraph conversion *
    // *******************************************
    public override LegacyParagraphConverterResults Convert(LegacyParagraph legacyParagraph, string parentUid, string pageUID) {

      // Only plugin paragraphs are handled; any other paragraph type skips the scan and falls
      // through to the null return.
      if (legacyParagraph.ParagraphType == LegacyParagraph.ParagraphTypes.Plugin) {
        // The legacy paragraph text holds CCML markup. This one parsed script is passed on to the
        // chosen converter, which scans all of its tags again for params, pictures and items.
        CCMLScript script = new CCMLScript(legacyParagraph.Text);
				// Tags are scanned in document order. A recognized plugin uid returns at once, so
				// later plugin tags in the same paragraph are never looked at. An unrecognized uid
				// is reported through OnObsoletePlugin and the scan continues with the next tag.
				foreach (CCMLTag tag in script.GetAllTags()) {
					if (tag.BaseTag == "plugin") {
						// A plugin tag without a uid attribute yields an empty string, which
						// matches no branch and is reported as an obsolete plugin.
						string uid = tag.GetAttributeValue("uid", "");

								 // Several legacy uids share one converter. The slideshow-style
								 // uids differ only in the navigation style passed in.
								 // SQWPluginFlexMatrixXL, SQWPluginPicturesXL, SQWPluginEndlessXL
								 // and SQWPluginTextPicSplitXL differ from their base uids only in
								 // the panorama flag, and both shop teaser uids go to the same
								 // converter.
								 if (uid == "W2DPluginCarousel") return ConvertCarousel(legacyParagraph, parentUid, script);
						else if (uid == "W2DPluginLightbox") return ConvertPictureMatrix(legacyParagraph, parentUid, script);
						else if (uid == "W2DPluginSlidesInline") return ConvertSlideshow(legacyParagraph, parentUid, script, NGPluginParagraphSlideShow.NavigationStyles.Thumbnail);
						else if (uid == "W2DPluginSlidesPopup") return ConvertPictureMatrix(legacyParagraph, parentUid, script);
						else if (uid == "W2DPluginPictureGrid") return ConvertFlexMatrix(legacyParagraph, parentUid, script);
						else if (uid == "W2DPluginBanner") return ConvertBanner(legacyParagraph, parentUid, script);
						else if (uid == "W2DPluginSitemap") return ConvertSitemap(legacyParagraph, parentUid, script);
						else if (uid == "W2DPluginFactBox") return ConvertFactBox(legacyParagraph, parentUid, script);
						else if (uid == "W2DPluginEyecatcher") return ConvertEyecatcher(legacyParagraph, parentUid, script);
						else if (uid == "W2DPluginYouTube") return ConvertYouTube(legacyParagraph, parentUid, script);
						else if (uid == "W2DPluginCounter") return ConvertCounter(legacyParagraph, parentUid, script);
						else if (uid == "W2DPluginSlideshow") return ConvertSlideshow(legacyParagraph, parentUid, script, NGPluginParagraphSlideShow.NavigationStyles.Thumbnail);
						else if (uid == "W2DPluginZoom") return ConvertZoom(legacyParagraph, parentUid, script);
						else if (uid == "W2DPluginPostcard") return ConvertSlideshow(legacyParagraph, parentUid, script, NGPluginParagraphSlideShow.NavigationStyles.Caption);

						// touch widget support
						else if (uid == "SQWPluginFlexMatrix") return ConvertLiquidGallery(legacyParagraph, parentUid, script, false);
						else if (uid == "SQWPluginFlexMatrixXL") return ConvertLiquidGallery(legacyParagraph, parentUid, script, true);
						else if (uid == "SQWPluginFlowSlider") return ConvertFlowSlider(legacyParagraph, parentUid, script);
						else if (uid == "SQWPluginTouchPBand") return ConvertPanoramaBand(legacyParagraph, parentUid, script);
						else if (uid == "SQWPluginTouchInline") return ConvertSlideshow(legacyParagraph, parentUid, script, NGPluginParagraphSlideShow.NavigationStyles.Thumbnail);
						else if (uid == "SQWPluginTouchMatrix") return ConvertPictureMatrix(legacyParagraph, parentUid, script);
						else if (uid == "SQWPluginTouchPopup") return ConvertSlideshow(legacyParagraph, parentUid, script, NGPluginParagraphSlideShow.NavigationStyles.PrevNext);
						else if (uid == "SQWPluginTouchPScroll") return ConvertSlideshow(legacyParagraph, parentUid, script, NGPluginParagraphSlideShow.NavigationStyles.PrevNext);
						else if (uid == "SQWPluginTouchSlider") return ConvertTouchSlider(legacyParagraph, parentUid, script);
						else if (uid == "SQWPluginTouchSliderXL") return ConvertTouchSliderXXL(legacyParagraph, parentUid, script);
						else if (uid == "SQWPluginH5Video") return ConvertVideo(legacyParagraph, parentUid, script);
						else if (uid == "SQWPluginH5Audio") return ConvertAudio(legacyParagraph, parentUid, script);
						else if (uid == "W2DPluginAdSlider") return ConvertSlider(legacyParagraph, parentUid, script);
						else if (uid == "SQWPluginTouchPano") return ConvertParallax(legacyParagraph, parentUid, script);
						else if (uid == "W2DPluginKaleidoscope") return ConvertKaleidoscope(legacyParagraph, parentUid, script);
						else if (uid == "SQWPluginPictures") return ConvertPictures(legacyParagraph, parentUid, script, false);
						else if (uid == "SQWPluginPicturesXL") return ConvertPictures(legacyParagraph, parentUid, script, true);
						else if (uid == "SQWPluginEndless") return ConvertEndless(legacyParagraph, parentUid, script, false);
						else if (uid == "SQWPluginEndlessXL") return ConvertEndless(legacyParagraph, parentUid, script, true);
						else if (uid == "SQWPluginTextPicSplit") return ConvertTextPictureSplit(legacyParagraph, parentUid, script, false);
						else if (uid == "SQWPluginTextPicSplitXL") return ConvertTextPictureSplit(legacyParagraph, parentUid, script, true);
						else if (uid == "SQWPluginFacts") return ConvertFacts(legacyParagraph, parentUid, script);
						else if (uid == "SQWPluginFactPano") return ConvertFactPano(legacyParagraph, parentUid, script);

						//shop specific widgets
						else if (uid == "SQWPluginShopTeaserXL") return ConvertShopTeaser(legacyParagraph, parentUid, script);
						else if (uid == "SQWPluginShopTeaser") return ConvertShopTeaser(legacyParagraph, parentUid, script);
						else if (uid == "SQWPluginProductInfo") return ConvertProductInfo(legacyParagraph, parentUid, script);

						else ProjectImporter.OnObsoletePlugin(legacyParagraph.Uid, uid);
					}
				}
      }

      // Null tells the caller that nothing was converted. This happens when the paragraph is not a
      // plugin, has no plugin tag, or carries only unknown plugin uids.
      return null;
    }

    /// <summary>
    /// Splits one legacy product info block into up to three paragraphs, added in this order: a
    /// text paragraph for the abstract, a bullet list, then either a single-picture paragraph or a
    /// slideshow. Each part is created only when its data exists, so a block with no abstract, no
    /// bullets and no resolvable pictures returns an empty results list rather than null.
    /// </summary>
    LegacyParagraphConverterResults ConvertProductInfo(LegacyParagraph legacyParagraph, string parentUid, CCMLScript script) {
      LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();

      //some temporary instance variables
      string paraCaption = "";
      string paraAbstract = "";
      string paraBulletCaption = "";
      List<string> bullets = new List<string>();
      NGBouquet bouquet = new NGBouquet();
      // Aspect ratio and bullet style keep these defaults (1by1 and style 3) when their params are
      // missing or carry a value not listed below.
      NGPicture.CropSetting.CropRatios paraAspectRatio = NGPicture.CropSetting.CropRatios.Ratio1by1;
      int paraStyle = 3;
      // find the paragraph params
      foreach (CCMLTag tagParam in script.GetAllTags()) {
        if (tagParam.BaseTag == "param") {
          string paramName = tagParam.GetAttributeValue("name", "");
          string paramValue = tagParam.GetAttributeValue("value", "");
          if (paramName == "caption") {
            paraCaption = paramValue;
          }
          if (paramName == "abstract") {
            paraAbstract = paramValue;
          }
          if (paramName == "bulletscaption") {
            paraBulletCaption = paramValue;
          }
          if (paramName == "bulletstyle") {
            // Int32.Parse throws a FormatException for a non-numeric or empty bulletstyle value,
            // and the exception propagates out of Convert.
            paraStyle = Int32.Parse(paramValue);
          }
          if (paramName == "aspectratio") {
            if (paramValue == "16by9") {
              paraAspectRatio = NGPicture.CropSetting.CropRatios.Ratio16by9;
            }
            if (paramValue == "3by2") {
              paraAspectRatio = NGPicture.CropSetting.CropRatios.Ratio3by2;
            }
            if (paramValue == "4by3") {
              paraAspectRatio = NGPicture.CropSetting.CropRatios.Ratio4by3;
            }
            if (paramValue == "1by1") {
              paraAspectRatio = NGPicture.CropSetting.CropRatios.Ratio1by1;
            }
            if (paramValue == "3by4") {
              paraAspectRatio = NGPicture.CropSetting.CropRatios.Ratio3by4;
            }
            if (paramValue == "2by3") {
              paraAspectRatio = NGPicture.CropSetting.CropRatios.Ratio2by3;
            }
          }
        }
        //check for bullets
        if (tagParam.BaseTag == "bullet") {
          // A bullet tag without a caption still adds an empty string. It is counted in the
          // preview data and becomes an empty p element in the list.
          bullets.Add(tagParam.GetAttributeValue("caption", ""));
        }
        if (tagParam.BaseTag == "picture") {
          // Pictures whose legacy uid has no match, or whose match is not an NGPicture, are
          // dropped without any report.
          LegacyObjectMatch match = ProjectImporter.Matches.FindByLegacyUid(tagParam.GetAttributeValue("uid", ""));
          if (match != null) {
            NGPicture picture = match.ImportedObject as NGPicture;
            if (picture != null) {
              NGBouquetItem item = new NGBouquetItem(picture);
              // Any caption attribute that is present overrides the picture's own caption. An
              // empty caption attribute still counts as present and replaces the caption with
              // empty text.
              if (tagParam.Attributes.ContainsKey("caption")) {
                // has caption
                item.Caption = tagParam.Attributes["caption"];
                item.OverrideCaption = true;
              }
              bouquet.Items.Add(item);
            }
          }
        }
      }


      // The abstract alone decides whether a text paragraph is made. A caption without an abstract
      // produces no text paragraph, and its value is never used.
      if (paraAbstract != "") {
        // add the paragraph text box first
        NGPluginParagraphText para = new NGPluginParagraphText();
        para.Caption = paraCaption;
        // XElement escapes the value, so markup characters in the legacy abstract become plain
        // text: "A & B" is stored as <p>A &amp; B</p>.
        para.Text = new XElement("p", paraAbstract).ToString(SaveOptions.DisableFormatting);
        para.ParentUID = parentUid;
        para.Hide = !legacyParagraph.Visible;
        // The preview length is one unit per 200 characters of the stored HTML, wrapper tags
        // included, clamped to 1..10. 450 characters give 2. 120 characters give 0, which is
        // raised to 1. 2600 characters give 13, which is cut to 10.
        int previewLenth = para.Text.Length / 200;
        if (previewLenth < 1) {
          previewLenth = 1;
        }
        if (previewLenth > 10) {
          previewLenth = 10;
        }
        // PreviewData packs the preview length and the sidebar mode, placement and width into one
        // comma-separated string, in that order. The sidebar values are whatever the new paragraph
        // starts with.
        para.PreviewData = String.Format("{0},{1},{2},{3}", previewLenth, para.SidebarMode.EnumToString(), para.SidebarPlacement.EnumToString(), para.SidebarWidth.EnumToString());
        if (controllerText == null) {
          controllerText = new NGObjectController<NGPluginParagraphText>(ProjectImporter.Session);
        }
        controllerText.Save(para, true, false, false, false, true);
        results.Add(para);
      }

      if (bullets.Count > 0) {
        // add the paragraph list second
        NGPluginParagraphList para = new NGPluginParagraphList();
        para.Caption = paraBulletCaption;
        para.ParentUID = parentUid;
        para.Hide = !legacyParagraph.Visible;


        // Legacy bullet styles 1 to 5 each select a symbol file. The default label shares case 3,
        // so 0, 6 or any other number falls back to checkboxhollow.svg, the same result as the
        // initial paraStyle of 3.
        switch (paraStyle) {
          case 1: para.PluginStyle = "default.svg"; break;
          case 2: para.PluginStyle = "circle.svg"; break;
          default:
          case 3: para.PluginStyle = "checkboxhollow.svg"; break;
          case 4: para.PluginStyle = "triangle.svg"; break;
          case 5: para.PluginStyle = "arrow.svg"; break;
        }

        foreach (string caption in bullets) {
          // Each bullet caption becomes its own escaped <p> element string in Items, in the order
          // the bullet tags appeared.
          para.Items.Add(new XElement("p", caption).ToString(SaveOptions.DisableFormatting));
        }
        // The list's preview data is just the bullet count, for example "4" for four bullet tags.
        para.PreviewData = bullets.Count.ToString();
        if (controllerList == null) {
          controllerList = new NGObjectController<NGPluginParagraphList>(ProjectImporter.Session);
        }
        controllerList.Save(para, true, false, false, false, true);
        results.Add(para);
      }

      // Exactly one resolved picture becomes a one-item Pictures paragraph. The count covers
      // pictures that resolved, not picture tags, so two tags with one unmatched uid still take
      // this branch.
      if (bouquet.Items.Count == 1) {
        // If there is only a single picture convert it with picture
        NGPluginParagraphPictures para = new NGPluginParagraphPictures();
        para.ParentUID = parentUid;
        para.Hide = !legacyParagraph.Visible;
        // The items XML is built by hand as an items element holding one item whose pictureuid is
        // the bouquet item's ObjectUID.
        para.Items = new XElement("items", new XElement("item", new XElement("pictureuid", bouquet.Items[0].ObjectUID))).ToString(SaveOptions.DisableFormatting);
        para.PictureRatio = paraAspectRatio;
        para.SettingsBorder.BorderWidth = new NGMargin(0);
        para.SettingsBorder.Padding = new NGMargin(0);
        if (controllerPictures == null) {
          controllerPictures = new NGObjectController<NGPluginParagraphPictures>(ProjectImporter.Session);
        }
        controllerPictures.Save(para, true, false, false, false, true);
        results.Add(para);

      }
      // Two or more resolved pictures go to a slideshow with thumbnail navigation aligned right.
      // Both the main picture and the thumbnails are cropped to the block's aspect ratio. Its
      // preview data is the navigation style name, matching what ConvertSlideshow stores.
      if (bouquet.Items.Count > 1) {
        // If there are multiple images convert with slideshow
        NGPluginParagraphSlideShow para = new NGPluginParagraphSlideShow();
        para.ParentUID = parentUid;
        para.Hide = !legacyParagraph.Visible;
        para.NavigationStyle = NGPluginParagraphSlideShow.NavigationStyles.Thumbnail;
        para.NavigationAlignment = NGPluginParagraphSlideShow.NavigationAlignments.Right;
        para.CropRatioMain = paraAspectRatio;
        para.CropRatioThumbnails = paraAspectRatio;
        para.Items = bouquet.ItemsXML;
        para.ItemsSource = NGBouquet.ItemSources.Manual;
        para.PreviewData = para.NavigationStyle.EnumToString();
        if (controllerSlideShow == null) {
          controllerSlideShow = new NGObjectController<NGPluginParagraphSlideShow>(ProjectImporter.Session);
        }
        controllerSlideShow.Save(para, true, false, false, false, true);
        results.Add(para);
      }
      return results;
    }

    /// <summary>
    /// Converts a legacy shop teaser. It becomes a shop teaser only in a shop project where nothing
    /// points to topics or to pages that are not products; in every other case it becomes a regular teaser.
    /// </summary>
    LegacyParagraphConverterResults ConvertShopTeaser(LegacyParagraph legacyParagraph, string parentUid, CCMLScript script) {
      LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();

      //some temporary instance variables
      string paraUidTopic = "";
      bool paraManual = false;
      bool paraTopicForce = false;
      // Set when any listed item is a topic or a page that is not a product. Together with
      // paraTopicForce and the project's shop flag, it decides whether a shop teaser or a regular
      // teaser is produced.
      bool useForcedTeaserLogic = false;
      // This default column count is replaced whenever a cols param appears, with
      // GetAttributeValueInt given 0 as its fallback.
      int paraCols = 3;
      NGBouquet bouquet = new NGBouquet();

      // find the paragraph params
      foreach (CCMLTag tagParam in script.GetAllTags()) {
        if (tagParam.BaseTag == "param") {
          string paramName = tagParam.GetAttributeValue("name", "");
          string paramValue = tagParam.GetAttributeValue("value", "");
          if (paramName == "uidtopic") {
            // The topic uid is translated to its imported uid right away, because it is only used
            // later as ItemsParentUID.
            paraUidTopic = ProjectImporter.Matches.LegacyUidToUid(paramValue);
          }
          if ((paramName == "manual") && (paramValue == "1")) {
            paraManual = true;
          }
          if ((paramName == "topicmode") && (paramValue == "1")) {
            paraTopicForce = true;
          }
          if (paramName == "cols") {
            paraCols = tagParam.GetAttributeValueInt("value", 0);
          }
        }
        // find the list
        if (tagParam.BaseTag == "item") {
          string legacyUid = tagParam.GetAttributeValue("uid", "");
          LegacyObjectMatch legacyMatch = ProjectImporter.Matches.FindByLegacyUid(legacyUid);
          if (legacyMatch != null) {
            // Only imported default pages and topics become bouquet items. Matches of any other
            // type are skipped and do not affect which teaser is chosen.
            if (legacyMatch.ImportedObject is NGPluginPageDefault) {
              NGObjectNamed objectNamed = legacyMatch.ImportedObject as NGObjectNamed;
              bouquet.Items.Add(new NGBouquetItem(objectNamed.ObjectUID, objectNamed.Caption, objectNamed.ObjectClass));
              // A page item forces the regular teaser unless the legacy page is a product. The
              // cast assumes that the legacy object behind an imported default page is a
              // LegacyPage.
              if (((LegacyPage)legacyMatch.LegacyObject).PageType != LegacyPage.PageTypes.Product) useForcedTeaserLogic = true;
            }
            // Any topic item forces the regular teaser, whatever the other items are.
            if (legacyMatch.ImportedObject is NGTopic) {
              NGObjectNamed objectNamed = legacyMatch.ImportedObject as NGObjectNamed;
              bouquet.Items.Add(new NGBouquetItem(objectNamed.ObjectUID, objectNamed.Caption, objectNamed.ObjectClass));
              useForcedTeaserLogic = true;
            }
          }
        }
      }

      // in case that it's not a topic listing page at all, convert it as a shop teaser
      if (!paraTopicForce && !useForcedTeaserLogic && ProjectImporter.IsShop) {

        // The helper is created once and reused for every later shop teaser this converter
        // handles.
        if (shopTeaserHelper == null) {
          shopTeaserHelper = new ShopTeaserHelper(ProjectImporter.Session);
        }
        // The helper saves the shop teaser and appends it to results itself, so nothing else is
        // added on this path.
        shopTeaserHelper.ConvertShopTeaser(legacyParagraph, parentUid, results, paraUidTopic, paraManual, paraCols, bouquet);

      } else {

        // always convert it as a teaser
        NGPluginParagraphTeaser para = new NGPluginParagraphTeaser();
        // The regular teaser gets its base properties from SetDefaultProperties, whereas
        // ShopTeaserHelper sets Caption, ParentUID and Hide directly.
        SetDefaultProperties(legacyParagraph, para, parentUid);
        para.TeaserStyle = "NGPluginTeaserPictureCaption";
        para.PreviewData = para.TeaserStyle;
        // The column count is stored under the configuration key columns; the shop teaser in
        // ShopTeaserHelper uses cols instead.
        para.Configuration["columns"] = NG.IntToString(paraCols);
        // Manual mode lists the collected bouquet items. Otherwise the teaser lists the children
        // of the topic: folders when topicmode was 1, pages when it was not. For example, manual 0
        // with topicmode 1 gives ChildFolders under paraUidTopic.
        if (paraManual) {
          para.ItemsSource = NGBouquet.ItemSources.Manual;
          para.Items = bouquet.ItemsXML;
        } else {
          para.ItemsSource = paraTopicForce ? NGBouquet.ItemSources.ChildFolders : NGBouquet.ItemSources.ChildPages;
          para.ItemsParentUID = paraUidTopic;
        }
        if (controllerTeaser == null) {
          controllerTeaser = new NGObjectController<NGPluginParagraphTeaser>(ProjectImporter.Session);
        }
        controllerTeaser.Save(para, true, false, false, false, true);
        results.Add(para);
      }
      return results;
    }

    /// <summary>
    /// Builds one video paragraph. The three source formats and the poster are legacy uids
    /// translated through the match table. The flags are true only for the exact value "1".
    /// </summary>
    LegacyParagraphConverterResults ConvertVideo(LegacyParagraph legacyParagraph, string parentUid, CCMLScript script) {
      LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
      NGPluginParagraphVideo para = new NGPluginParagraphVideo();
      SetDefaultProperties(legacyParagraph, para, parentUid);

      // find the paragraph params
      foreach (CCMLTag tagParam in script.GetAllTags()) {
        if (tagParam.BaseTag == "param") {
          string paramName = tagParam.GetAttributeValue("name", "");
          string paramValue = tagParam.GetAttributeValue("value", "");
          if (paramName == "mp4") {
            para.MP4 = ProjectImporter.Matches.LegacyUidToUid(paramValue);
          }
          if (paramName == "ogg") {
            para.Ogg = ProjectImporter.Matches.LegacyUidToUid(paramValue);
          }
          if (paramName == "webm") {
            para.WebM = ProjectImporter.Matches.LegacyUidToUid(paramValue);
          }
          if (paramName == "autoplay") {
            // Any value other than "1", including "true" or empty, turns the flag off. A later
            // duplicate param overwrites an earlier one.
            para.AutoPlay = paramValue == "1";
          }
          if (paramName == "anamorphic") {
            para.WideScreen = paramValue == "1";
          }
          if (paramName == "controls") {
            para.Controls = paramValue == "1";
          }
          if (paramName == "loop") {
            para.Loop = paramValue == "1";
          }
          if (paramName == "poster") {
            para.Poster = ProjectImporter.Matches.LegacyUidToUid(paramValue);
          }
        }
      }

      if (controllerVideo == null) {
        controllerVideo = new NGObjectController<NGPluginParagraphVideo>(ProjectImporter.Session);
      }
      controllerVideo.Save(para, true, false, false, false, true);
      results.Add(para);
      return results;
    }

    /// <summary>
    /// Follows the same pattern as ConvertVideo, with MP3 and Ogg sources and no poster or
    /// widescreen setting.
    /// </summary>
    LegacyParagraphConverterResults ConvertAudio(LegacyParagraph legacyParagraph, string parentUid, CCMLScript script) {
      LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
      NGPluginParagraphAudio para = new NGPluginParagraphAudio();
      SetDefaultProperties(legacyParagraph, para, parentUid);

      // find the paragraph params
      foreach (CCMLTag tagParam in script.GetAllTags()) {
        if (tagParam.BaseTag == "param") {
          string paramName = tagParam.GetAttributeValue("name", "");
          string paramValue = tagParam.GetAttributeValue("value", "");
          if (paramName == "mp3") {
            para.MP3 = ProjectImporter.Matches.LegacyUidToUid(paramValue);
          }
          if (paramName == "ogg") {
            para.Ogg = ProjectImporter.Matches.LegacyUidToUid(paramValue);
          }
          if (paramName == "autoplay") {
            para.AutoPlay = paramValue == "1";
          }
          if (paramName == "controls") {
            para.Controls = paramValue == "1";
          }
          if (paramName == "loop") {
            para.Loop = paramValue == "1";
          }
        }
      }

      if (controllerAudio == null) {
        controllerAudio = new NGObjectController<NGPluginParagraphAudio>(ProjectImporter.Session);
      }
      controllerAudio.Save(para, true, false, false, false, true);
      results.Add(para);
      return results;
    }

    /// <summary>
    /// A legacy zoom picture becomes a plain picture paragraph. When several picture tags are
    /// present, the last one wins.
    /// </summary>
    LegacyParagraphConverterResults ConvertZoom(LegacyParagraph legacyParagraph, string parentUid, CCMLScript script) {
      LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
      NGPluginParagraphPicture para = new NGPluginParagraphPicture();
      SetDefaultProperties(legacyParagraph, para, parentUid);

      // find the paragraph param
      foreach (CCMLTag tag in script.GetAllTags()) {
        if (tag.BaseTag == "picture") {
          // The uid is translated without checking that the match is a picture.
          para.PictureUID = ProjectImporter.Matches.LegacyUidToUid(tag.GetAttributeValue("uid", ""));
        }
      }

      if (controllerPicture == null) {
        controllerPicture = new NGObjectController<NGPluginParagraphPicture>(ProjectImporter.Session);
      }
      controllerPicture.Save(para, true, false, false, false, true);
      results.Add(para);
      return results;
    }

    /// <summary>
    /// Counter settings come from a startvalue tag rather than a param tag; only the start offset
    /// is carried over.
    /// </summary>
    LegacyParagraphConverterResults ConvertCounter(LegacyParagraph legacyParagraph, string parentUid, CCMLScript script) {
      LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
      NGPluginParagraphCounter para = new NGPluginParagraphCounter();
      SetDefaultProperties(legacyParagraph, para, parentUid); // using default as base
      results.Add(para);

      // find the paragraph param
      foreach (CCMLTag tag in script.GetAllTags()) {
        if (tag.BaseTag == "startvalue") {
          // Offset falls back to 0, the default passed to GetAttributeValueInt, when the value is
          // missing. With several startvalue tags, the last one wins.
          para.Offset = tag.GetAttributeValueInt("value", 0);
        }
      }

      if (controllerCounter == null) {
        controllerCounter = new NGObjectController<NGPluginParagraphCounter>(ProjectImporter.Session);
      }
      controllerCounter.Save(para, true, false, false, false, true);
      return results;
    }

    /// <summary>
    /// Only the videoid param is read. It is stored as ID and also appended to the YouTube watch
    /// address to form URL.
    /// </summary>
    LegacyParagraphConverterResults ConvertYouTube(LegacyParagraph legacyParagraph, string parentUid, CCMLScript script) {
      LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
      NGPluginParagraphYouTube para = new NGPluginParagraphYouTube();
      SetDefaultProperties(legacyParagraph, para, parentUid);
      results.Add(para);

      // find the paragraph param
      foreach (CCMLTag tagParam in script.GetAllTags()) {
        if (tagParam.BaseTag == "param") {
          string paramName = tagParam.GetAttributeValue("name", "");
          string paramValue = tagParam.GetAttributeValue("value", "");
          if (paramName == "videoid") {
            // If videoid is missing, ID and URL keep whatever the new paragraph starts with.
            para.ID = paramValue;
            para.URL = "https://www.youtube.com/watch?v=" + paramValue;
          }
        }
      }

      if (controllerYouTube == null) {
        controllerYouTube = new NGObjectController<NGPluginParagraphYouTube>(ProjectImporter.Session);
      }
      controllerYouTube.Save(para, true, false, false, false, true);
      return results;
    }

    /// <summary>
    /// A legacy eyecatcher is recreated as a text paragraph with the sticky FX border style. Its
    /// caption and abstract become a bold line followed by a normal paragraph.
    /// </summary>
    LegacyParagraphConverterResults ConvertEyecatcher(LegacyParagraph legacyParagraph, string parentUid, CCMLScript script) {
      LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
      NGPluginParagraphText para = new NGPluginParagraphText();
      SetDefaultProperties(legacyParagraph, para, parentUid); // using default as base
      results.Add(para);

      //some temporary instance variables
      string paraCaption = "";
      string paraAbstract = "";

      // find the paragraph params
      foreach (CCMLTag tagParam in script.GetAllTags()) {
        if (tagParam.BaseTag == "param") {
          string paramName = tagParam.GetAttributeValue("name", "");
          string paramValue = tagParam.GetAttributeValue("value", "");
          if (paramName == "caption") {
            // The caption is wrapped as <p><strong>…</strong></p>. XElement escapes the value, so
            // "Sale <b>" ends up as text, not markup.
            paraCaption = new XElement("p", new XElement("strong", paramValue)).ToString(SaveOptions.DisableFormatting);
          }
          if (paramName == "abstract") {
            paraAbstract = new XElement("p", paramValue).ToString(SaveOptions.DisableFormatting);
          }
        }
      }

      // The caption always comes first, whatever the tag order in the script. A missing part
      // contributes an empty string, so with neither param the text is empty.
      para.Text = paraCaption + paraAbstract;
      para.BorderStyleVerbose = "FX";
      para.FXStyle = "sticky";
      // Unlike ConvertProductInfo, the preview length here is fixed at 2 rather than derived from
      // the text length.
      para.PreviewData = string.Format("{0},{1},{2},{3}", 2, para.SidebarMode.EnumToString(), para.SidebarPlacement.EnumToString(), para.SidebarWidth.EnumToString());

      if (controllerText == null) {
        controllerText = new NGObjectController<NGPluginParagraphText>(ProjectImporter.Session);
      }
      controllerText.Save(para, true, false, false, false, true);

      return results;
    }

    /// <summary>
    /// Turns a fact box into up to three list paragraphs, returned as a column block. Each col tag
    /// starts a new list, and each fact tag after it adds an item to the current list.
    /// </summary>
    LegacyParagraphConverterResults ConvertFactBox(LegacyParagraph legacyParagraph, string parentUid, CCMLScript script) {
      LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();

      // make this one a column
      results.BlockType = LegacyParagraphConverterResults.BlockTypes.Column;

      // get the controller
      if (controllerList == null) {
        controllerList = new NGObjectController<NGPluginParagraphList>(ProjectImporter.Session);
      }
      // para is the list of the current column. It stays null until the first col tag, so fact
      // tags before it are ignored.
      NGPluginParagraphList para = null;



      // find the paragraph params
      foreach (CCMLTag tag in script.GetAllTags()) {

        // start a new list on column change
        if ((tag.BaseTag == "col") && (results.Count < 3)) {
          // Starting a new column finishes the previous list: its preview data becomes its item
          // count and it is saved. The results.Count < 3 guard caps the columns at three, so with
          // four col tags the facts after the fourth still go into the third list.
          if (para != null) {
            para.PreviewData = para.Items.Count.ToString();
            controllerList.Save(para, true, false, false, false, true); // save the previous column list
          }
          para = new NGPluginParagraphList();
          SetDefaultProperties(legacyParagraph, para, parentUid);
          results.Add(para);
        }

        if ((tag.BaseTag == "fact") && (para != null)) {
          string caption = tag.GetAttributeValue("caption", "");
          string linkuid = tag.GetAttributeValue("link", "");
          string linkHref = "";

          // Links use a four-character prefix. "URL:…" keeps the rest as the href, and "UID:…"
          // resolves the legacy uid to a link through ProjectImporter. Any other value leaves no
          // link. For example, "URL:contact.html" gives the href "contact.html".
          if (linkuid.StartsWith("URL:")) {
            linkHref = linkuid.Substring(4);
          }
          if (linkuid.StartsWith("UID:")) {
            linkHref = ProjectImporter.GetLinkForUid(linkuid.Substring(4));
          }

          // PlainTextToHtml converts the caption into the item string, adding the link target only
          // when one was found.
          if (linkHref == "")
            para.Items.Add(CCMLTag.PlainTextToHtml(caption));
          else
            para.Items.Add(CCMLTag.PlainTextToHtml(caption, linkHref));
        }
      }

      // The last open column is saved only here, because the loop saves a list only when the next
      // col tag arrives.
      if (para != null) {
        para.PreviewData = para.Items.Count.ToString();
        controllerList.Save(para, true, false, false, false, true); // save the previous column list
      }

      return results;
    }

    /// <summary>
    /// A sitemap carries no settings from the legacy script; only the default properties are
    /// applied before saving.
    /// </summary>
    LegacyParagraphConverterResults ConvertSitemap(LegacyParagraph legacyParagraph, string parentUid, CCMLScript script) {
      LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
      NGPluginParagraphSitemap para = new NGPluginParagraphSitemap();
      SetDefaultProperties(legacyParagraph, para, parentUid); // using default as base
      results.Add(para);

      if (controllerSitemap == null) {
        controllerSitemap = new NGObjectController<NGPluginParagraphSitemap>(ProjectImporter.Session);
      }
      controllerSitemap.Save(para, true, false, false, false, true);
      return results;
    }

    /// <summary>
    /// Banner pictures come from the shared picture bouquet. The quantity and aspectratio params
    /// set the item count and the crop.
    /// </summary>
    LegacyParagraphConverterResults ConvertBanner(LegacyParagraph legacyParagraph, string parentUid, CCMLScript script) {
      LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
      NGPluginParagraphBanner para = new NGPluginParagraphBanner();
      SetDefaultProperties(legacyParagraph, para, parentUid); // using default as base
      results.Add(para);

      para.Items = ConvertPictureBouquet(script); //the custom items
      para.ItemsSource = NGBouquet.ItemSources.Manual;

      // find the paragraph params
      foreach (CCMLTag tagParam in script.GetAllTags()) {
        if (tagParam.BaseTag == "param") {
          string paramName = tagParam.GetAttributeValue("name", "");
          string paramValue = tagParam.GetAttributeValue("value", "");
          if (paramName == "quantity") {
            // quantity is read from the value attribute with GetAttributeValueInt, with 0 as the
            // fallback.
            para.ItemCount = tagParam.GetAttributeValueInt("value", 0);
          }
          // Legacy banner ratios use underscore notation such as 4_3. Only the four values listed
          // change the crop; any other value leaves the paragraph's initial crop.
          if (paramName == "aspectratio") {
            if (paramValue == "4_3") {
              para.CropRatio = NGPicture.CropSetting.CropRatios.Ratio4by3;
            }
            if (paramValue == "3_4") {
              para.CropRatio = NGPicture.CropSetting.CropRatios.Ratio3by4;
            }
            if (paramValue == "1_3") {
              para.CropRatio = NGPicture.CropSetting.CropRatios.Ratio1by3;
            }
            if (paramValue == "3_1") {
              para.CropRatio = NGPicture.CropSetting.CropRatios.Ratio3by1;
            }
          }
        }
      }

      if (controllerBanner == null) {
        controllerBanner = new NGObjectController<NGPluginParagraphBanner>(ProjectImporter.Session);
      }
      controllerBanner.Save(para, true, false, false, false, true);
      return results;
    }

    /// <summary>
    /// Only the picture list, with its caption overrides, is carried over from the legacy picture
    /// grid.
    /// </summary>
    LegacyParagraphConverterResults ConvertFlexMatrix(LegacyParagraph legacyParagraph, string parentUid, CCMLScript script) {
      LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
      NGPluginParagraphFlexMatrix para = new NGPluginParagraphFlexMatrix();
      SetDefaultProperties(legacyParagraph, para, parentUid); // using default as base
      results.Add(para);

      para.Items = ConvertPictureBouquet(script); //the custom items
      para.ItemsSource = NGBouquet.ItemSources.Manual;

      if (controllerFlexMatrix == null) {
        controllerFlexMatrix = new NGObjectController<NGPluginParagraphFlexMatrix>(ProjectImporter.Session);
      }
      controllerFlexMatrix.Save(para, true, false, false, false, true);
      return results;
    }

    /// <summary>
    /// Used for the two FlexMatrix uids; panorama is true only for the XL variant.
    /// </summary>
    LegacyParagraphConverterResults ConvertLiquidGallery(LegacyParagraph legacyParagraph, string parentUid, CCMLScript script, bool panorama) {
      LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
      NGPluginParagraphLiquidGallery para = new NGPluginParagraphLiquidGallery();
      SetDefaultProperties(legacyParagraph, para, parentUid); // using default as base
      results.Add(para);

      para.Items = ConvertPictureBouquet(script); //the custom items
      para.ItemsSource = NGBouquet.ItemSources.Manual;
      para.Panorama = panorama;

      if (controllerLiquidGallery == null) {
        controllerLiquidGallery = new NGObjectController<NGPluginParagraphLiquidGallery>(ProjectImporter.Session);
      }
      controllerLiquidGallery.Save(para, true, false, false, false, true);
      return results;
    }

    /// <summary>
    /// Builds an endless slider whose items carry both caption and link overrides, then copies the
    /// caption styling and timing params.
    /// </summary>
    LegacyParagraphConverterResults ConvertEndless(LegacyParagraph legacyParagraph, string parentUid, CCMLScript script, bool panorama) {
      LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
      NGPluginParagraphEndlessSlider para = new NGPluginParagraphEndlessSlider();
      SetDefaultProperties(legacyParagraph, para, parentUid); // using default as base
      results.Add(para);

      para.Items = ConvertEndlessBouquet(script); // custom version for captions and links
      para.ItemsSource = NGBouquet.ItemSources.Manual;

      para.Panorama = panorama;

      // find the paragraph params
      foreach (CCMLTag tagParam in script.GetAllTags()) {
        if (tagParam.BaseTag == "param") {
          string paramName = tagParam.GetAttributeValue("name", "");
          string paramValue = tagParam.GetAttributeValue("value", "");
          if (paramName == "color") {
            // The first character of the color value is dropped and the rest lowercased, for
            // example "#FF8800" becomes "ff8800". An empty value makes Substring throw.
            para.CaptionsColorVerbose = paramValue.Substring(1).ToLowerInvariant();
          }
          if (paramName == "bold") {
            para.CaptionsBold = paramValue == "1";
          }
          if (paramName == "italic") {
            para.CaptionsItalic = paramValue == "1";
          }
          if (paramName == "shadow") {
            para.CaptionsShadow = paramValue == "1";
          }
          if (paramName == "uppercase") {
            para.CaptionsUpper = paramValue == "1";
          }
          if (paramName == "wide") {
            para.CaptionsWide = paramValue == "1";
          }
          if (paramName == "height") {
            // height, autochange and size must be integers. Int32.Parse throws on anything else,
            // and the exception propagates out of Convert.
            para.SliderHeight = Int32.Parse(paramValue);
          }
          if (paramName == "autochange") {
            para.Autochange = Int32.Parse(paramValue);
          }
          if (paramName == "size") {
            para.CaptionsSize = Int32.Parse(paramValue);
          }
        }
      }

      if (controllerEndlessSlider == null) {
        controllerEndlessSlider = new NGObjectController<NGPluginParagraphEndlessSlider>(ProjectImporter.Session);
      }
      controllerEndlessSlider.Save(para, true, false, false, false, true);
      return results;
    }

    /// <summary>
    /// Creates a combined text-and-picture paragraph. Caption and abstract are merged into HTML
    /// text. Picture, colors, padding, link, fade effect, picture side and height mode are copied
    /// from the script.
    /// </summary>
    LegacyParagraphConverterResults ConvertTextPictureSplit(LegacyParagraph legacyParagraph, string parentUid, CCMLScript script, bool panorama) {
      LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
      NGPluginParagraphTextPictureSplit para = new NGPluginParagraphTextPictureSplit();
      SetDefaultProperties(legacyParagraph, para, parentUid); // using default as base
      results.Add(para);

      para.Panorama = panorama;

      // temporary
      string paraAbstract = "";
      string paraCaption = "";
      // Padding and its unit are stored separately during the scan and joined after it, so they
      // may arrive in either order. The defaults give "30px".
      string paraPadding = "30";
      string paraPaddingMode = "px";

      // find the paragraph params
      foreach (CCMLTag tagParam in script.GetAllTags()) {
        if (tagParam.BaseTag == "picture") {
          string pictureUid = tagParam.GetAttributeValue("uid", "");
          LegacyObjectMatch pictureMatch = ProjectImporter.Matches.FindByLegacyUid(pictureUid);
          if (pictureMatch != null) {
            // The picture uid is taken from the match without checking its type. An unmatched uid
            // leaves PictureUID unset, and a later picture tag replaces an earlier one.
            para.PictureUID = pictureMatch.ImportedObject.ObjectUID;
          }
        }
        if (tagParam.BaseTag == "param") {
          string paramName = tagParam.GetAttributeValue("name", "");
          string paramValue = tagParam.GetAttributeValue("value", "");

          if (paramName == "caption") {
            // <br> is turned into a line break before the text goes into the XElement, so it is
            // not escaped as &lt;br&gt;. When para.Text is built after the loop, those line breaks
            // become <br/> tags.
            paraCaption = new XElement("p", new XElement("strong", paramValue.Replace("<br>", "\r\n"))).ToString(SaveOptions.DisableFormatting);
          }
          if (paramName == "abstract") {
            paraAbstract = new XElement("p", paramValue.Replace("<br>", "\r\n")).ToString(SaveOptions.DisableFormatting);
          }
          if (paramName == "foreground") {
            // Foreground and background colors drop their first character but keep their case,
            // unlike the endless slider and pictures converters, which lowercase.
            para.ColorForegroundVerbose = paramValue.Substring(1);
          }
          if (paramName == "background") {
            para.ColorBackgroundVerbose = paramValue.Substring(1);
          }
          if (paramName == "padding") {
            paraPadding = paramValue;
          }
          if (paramName == "paddingmode") {
            paraPaddingMode = paramValue;
          }
          if (paramName == "parallax") {
            para.Parallax = Int32.Parse(paramValue);
          }
          if (paramName == "uid") {
            // Only the UID: branch also sets ClickBehaviour to Link. A URL: link is stored with
            // the paragraph's initial click behaviour.
            if (paramValue.StartsWith("URL:")) {
              para.SelectedLink = new NGLink(paramValue.Substring(4));
            }
            if (paramValue.StartsWith("UID:")) {
              para.SelectedLink = new NGLink(ProjectImporter.GetLinkForUid(paramValue.Substring(4)));
              para.ClickBehaviour = NGPicture.PictureClickBehaviours.Link;
            }
          }
          if (paramName == "fx") {
            para.FadeEffect = paramValue;
          }
          if (paramName == "position") {
            // Only the exact string "right" selects the right side; any other value, including
            // "Right" or a missing param, gives left.
            para.PicturePosition = paramValue == "right" ? NGPluginParagraphTextPictureSplit.PicturePositions.Right : NGPluginParagraphTextPictureSplit.PicturePositions.Left;
          }
          if (paramName == "heightmode") {
            // Only the exact string "content" selects content height; every other value gives
            // window height.
            para.HeightMode = paramValue == "content" ? NGPluginParagraphTextPictureSplit.HeightModes.Content : NGPluginParagraphTextPictureSplit.HeightModes.Window;

          }
        }
      }
      // For example, caption "Hello<br>World" and abstract "Text" give
      // <p><strong>Hello<br/>World</strong></p><p>Text</p>.
      para.Text = (paraCaption + paraAbstract).Replace("\r\n", "<br/>");
      // Preview data is a one-letter code for the picture side: r or l.
      para.PreviewData = para.PicturePosition == NGPluginParagraphTextPictureSplit.PicturePositions.Right ? "r" : "l";
      para.TextPadding = paraPadding + paraPaddingMode;

      if (controllerTextPictureSplit == null) {
        controllerTextPictureSplit = new NGObjectController<NGPluginParagraphTextPictureSplit>(ProjectImporter.Session);
      }
      controllerTextPictureSplit.Save(para, true, false, false, false, true);
      return results;
    }

    /// <summary>
    /// Carries over the picture list and maps the legacy aspect ratio onto the slider crop.
    /// </summary>
    LegacyParagraphConverterResults ConvertTouchSlider(LegacyParagraph legacyParagraph, string parentUid, CCMLScript script) {
      LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
      NGPluginParagraphTouchSlider para = new NGPluginParagraphTouchSlider();
      SetDefaultProperties(legacyParagraph, para, parentUid); // using default as base
      results.Add(para);

      para.Items = ConvertPictureBouquet(script);
      para.ItemsSource = NGBouquet.ItemSources.Manual;

      // find the paragraph params
      foreach (CCMLTag tagParam in script.GetAllTags()) {
        if (tagParam.BaseTag == "param") {
          string paramName = tagParam.GetAttributeValue("name", "");
          string paramValue = tagParam.GetAttributeValue("value", "");
          // Ratios use underscore notation; values not listed leave the paragraph's initial crop.
          if (paramName == "aspectratio") {
            if (paramValue == "3_1") {
              para.Crop = NGPicture.CropSetting.CropRatios.Ratio3by1;
            }
            if (paramValue == "16_9") {
              para.Crop = NGPicture.CropSetting.CropRatios.Ratio16by9;
            }
            if (paramValue == "3_2") {
              para.Crop = NGPicture.CropSetting.CropRatios.Ratio16by9;
            }
            if (paramValue == "4_3") {
              para.Crop = NGPicture.CropSetting.CropRatios.Ratio4by3;
            }
          }
        }
      }

      if (controllerTouchSlider == null) {
        controllerTouchSlider = new NGObjectController<NGPluginParagraphTouchSlider>(ProjectImporter.Session);
      }
      controllerTouchSlider.Save(para, true, false, false, false, true);
      return results;
    }

    /// <summary>
    /// Only the picture is taken from the legacy panorama. If several picture tags resolve, the
    /// last one wins, and matches that are not pictures are ignored.
    /// </summary>
    LegacyParagraphConverterResults ConvertParallax(LegacyParagraph legacyParagraph, string parentUid, CCMLScript script) {
      LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
      NGPluginParagraphParallax para = new NGPluginParagraphParallax();
      SetDefaultProperties(legacyParagraph, para, parentUid); // using default as base
      results.Add(para);
      foreach (CCMLTag tagParam in script.GetAllTags()) {

        // find the picture
        if (tagParam.BaseTag == "picture") {
          LegacyObjectMatch match = ProjectImporter.Matches.FindByLegacyUid(tagParam.GetAttributeValue("uid", ""));
          if (match != null) {
            NGPicture picture = match.ImportedObject as NGPicture;
            if (picture != null) {
              para.PictureUID = picture.ObjectUID;
            }
          }
        }
      }

      if (controllerParallax == null) {
        controllerParallax = new NGObjectController<NGPluginParagraphParallax>(ProjectImporter.Session);
      }
      controllerParallax.Save(para, true, false, false, false, true);
      return results;
    }

    /// <summary>
    /// The slider's items come from ConvertSliderList rather than a bouquet, and ItemsSource is not
    /// set here.
    /// </summary>
    LegacyParagraphConverterResults ConvertSlider(LegacyParagraph legacyParagraph, string parentUid, CCMLScript script) {
      LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
      NGPluginParagraphSlider para = new NGPluginParagraphSlider();
      SetDefaultProperties(legacyParagraph, para, parentUid); // using default as base
      results.Add(para);

      para.Items = ConvertSliderList(script); //a custom item list

      foreach (CCMLTag tagParam in script.GetAllTags()) {
        if (tagParam.BaseTag == "param") {
          string paramName = tagParam.GetAttributeValue("name", "");
          string paramValue = tagParam.GetAttributeValue("value", "");
          // Five underscore ratios are mapped; any other value keeps the initial crop.
          if (paramName == "aspectratio") {
            if (paramValue == "3_1") {
              para.Crop = NGPicture.CropSetting.CropRatios.Ratio3by1;
            }
            if (paramValue == "4_3") {
              para.Crop = NGPicture.CropSetting.CropRatios.Ratio4by3;
            }
            if (paramValue == "1_1") {
              para.Crop = NGPicture.CropSetting.CropRatios.Ratio1by1;
            }
            if (paramValue == "3_4") {
              para.Crop = NGPicture.CropSetting.CropRatios.Ratio3by4;
            }
            if (paramValue == "1_3") {
              para.Crop = NGPicture.CropSetting.CropRatios.Ratio1by3;
            }
          }
        }
      }
      if (controllerSlider == null) {
        controllerSlider = new NGObjectController<NGPluginParagraphSlider>(ProjectImporter.Session);
      }
      controllerSlider.Save(para, true, false, false, false, true);
      return results;
    }

    /// <summary>
    /// Builds a facts paragraph. Colors, animation and alignments come from params. Each item tag
    /// becomes an item element with an optional caption, summary, link text, link, and either a
    /// picture symbol or an icon name.
    /// </summary>
    LegacyParagraphConverterResults ConvertFacts(LegacyParagraph legacyParagraph, string parentUid, CCMLScript script) {
      LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
      NGPluginParagraphFacts para = new NGPluginParagraphFacts();
      SetDefaultProperties(legacyParagraph, para, parentUid); // using default as base
      results.Add(para);

      // symbols translation map
      Dictionary<string, string> symbols = new Dictionary<string, string>() {
      { "Arrow", "arrow" }, { "At", "at" }, { "Calendar", "calendar" }, { "Cart", "cart" }, { "Chat", "chat" },
      { "Check", "check" }, { "Cloud", "cloud" }, { "Creditcard", "creditcard" }, { "Cube", "cube" }, { "Download", "download" },
      { "Globe", "globe" }, { "Happy", "happy" }, { "Help", "help" }, { "HTML", "html" }, { "Inbox", "inbox" },
      { "Link", "link" }, { "Mail", "mail" }, { "Map", "map" }, { "Mouse", "mouse" }, { "Person", "person" },
      { "Phone", "phone" }, { "Search", "search" }, { "Smartphone", "smartphone" }, { "Star", "star" }, { "Time", "time" },
      { "Wrench", "wrench" },
      { "Bag", "cart" }, { "Battery", "flash" }, { "Charts", "trendup" }, { "Communication", "net" }, { "Contact", "person" },
      { "Eco", "leaf" }, { "Facebook", "favorite" }, { "Gallery", "camera" }, { "Gear", "settings" }, { "Heart", "favorite" },
      { "Home", "store" }, { "Infinity", "endless" }, { "Nodes", "net" }, { "Pointer", "mouse" }, { "Power", "start" },
      { "Recycle", "cycle" }, { "Screen", "desktop" }, { "Storage", "server" }, { "ThumbsUp", "like" }, { "Tools", "wrench" },
      { "Timer", "time" }, { "Twitter", "hot" }, { "USB", "start" }, { "Video", "livetv" }

    };
      // Alignment values missing from these maps are ignored, which leaves the paragraph's initial
      // alignment in place.
      Dictionary<string, NGPluginParagraphFacts.Alignments> textalign = new Dictionary<string, NGPluginParagraphFacts.Alignments>() {
      { "left", NGPluginParagraphFacts.Alignments.Left }, { "right", NGPluginParagraphFacts.Alignments.Right }, { "center", NGPluginParagraphFacts.Alignments.Center }, { "justify", NGPluginParagraphFacts.Alignments.Justify}
    };
      // Captions and links share this map, which turns justify into Left; the summary text map
      // keeps Justify.
      Dictionary<string, NGPluginParagraphFacts.Alignments> captionalign = new Dictionary<string, NGPluginParagraphFacts.Alignments>() {
      { "left", NGPluginParagraphFacts.Alignments.Left }, { "right", NGPluginParagraphFacts.Alignments.Right }, { "center", NGPluginParagraphFacts.Alignments.Center }, { "justify", NGPluginParagraphFacts.Alignments.Left}
    };

      // Items are collected as XML and assigned only if at least one item tag was seen. itemCount
      // counts item tags, including ones that end up with no child elements.
      XElement items = new XElement("items");
      int itemCount = 0;

      foreach (CCMLTag tag in script.GetAllTags()) {
        if (tag.BaseTag == "param") {

          string paramName = tag.GetAttributeValue("name", "");
          string paramValue = tag.GetAttributeValue("value", "");

          if (paramName == "symbol.color") {
            // Color params drop their first character and keep their case; an empty value makes
            // Substring throw.
            para.ColorSymbolVerbose = paramValue.Substring(1);
          }
          if (paramName == "caption.color") {
            para.ColorCaptionVerbose = paramValue.Substring(1);
          }
          if (paramName == "text.color") {
            para.ColorSummaryVerbose = paramValue.Substring(1);
          }
          if (paramName == "symbol.animate") {
            para.Animate = paramValue == "1";
          }
          if (paramName == "caption.align" && captionalign.ContainsKey(paramValue)) {
            para.AlignmentCaption = captionalign[paramValue];
          }
          if (paramName == "text.align" && textalign.ContainsKey(paramValue)) {
            para.AlignmentSummary = textalign[paramValue];
          }
          if (paramName == "link.align" && captionalign.ContainsKey(paramValue)) {
            para.AlignmentLink = captionalign[paramValue];
          }
        }
        if (tag.BaseTag == "item") {
          itemCount++;
          XElement item = new XElement("item");
          if (tag.GetAttributeValue("caption", "") != "") {
            item.Add(new XElement("caption", tag.GetAttributeValue("caption", "")));
          }
          if (tag.GetAttributeValue("text", "") != "") {
            // The summary is the serialized string of a p element, placed as text inside summary.
            // In the final items XML its markup is therefore escaped once more, and line breaks in
            // the text become <br/> before that.
            item.Add(new XElement("summary", new XElement("p", tag.GetAttributeValue("text", "")).ToString(SaveOptions.DisableFormatting).Replace("\r\n", "<br/>")));
          }
          if (tag.GetAttributeValue("linktext", "") != "") {
            item.Add(new XElement("linkcaption", tag.GetAttributeValue("linktext", "")));
          }
          if (tag.GetAttributeValue("linkuid", "") != "") {
            // Link uids follow the same URL:/UID: prefix rule as the other converters; any other
            // prefix adds no linkuid element.
            if (tag.GetAttributeValue("linkuid", "").StartsWith("URL:")) {
              item.Add(new XElement("linkuid", tag.GetAttributeValue("linkuid", "").Substring(4)));
            }
            if (tag.GetAttributeValue("linkuid", "").StartsWith("UID:")) {
              item.Add(new XElement("linkuid", ProjectImporter.GetLinkForUid(tag.GetAttributeValue("linkuid", "").Substring(4))));
            }
          }
          if (tag.GetAttributeValue("symbol", "") != "") {
            // A symbol starting with UID: refers to a legacy picture, which is stored as
            // pictureuid when it has a match. Otherwise the name goes through the symbols map, for
            // example Bag becomes cart and Heart becomes favorite. Unknown names add nothing.
            if (tag.GetAttributeValue("symbol", "").StartsWith("UID:")) {
              LegacyObjectMatch match = ProjectImporter.Matches.FindByLegacyUid(tag.GetAttributeValue("symbol", "").Substring(4));
              if (match != null) {
                item.Add(new XElement("pictureuid", match.ImportedObject.ObjectUID));
              }
            } else if (symbols.ContainsKey(tag.GetAttributeValue("symbol", ""))) {
              item.Add(new XElement("icon", symbols[tag.GetAttributeValue("symbol", "")]));
            }
          }
          items.Add(item);
        }

      }
      // With no item tags, Items and PreviewData keep the paragraph's initial values.
      if (itemCount > 0) {
        para.Items = items.ToString(SaveOptions.DisableFormatting);
        para.PreviewData = itemCount.ToString();
      }

      if (controllerFacts == null) {
        controllerFacts = new NGObjectController<NGPluginParagraphFacts>(ProjectImporter.Session);
      }
      controllerFacts.Save(para, true, false, false, false, true);
      return results;
    }

    /// <summary>
    /// Builds a fact panorama with one picture, a sub caption, an abstract paragraph and a list of
    /// link items. Each item is added to para.Items as its own serialized string.
    /// </summary>
    LegacyParagraphConverterResults ConvertFactPano(LegacyParagraph legacyParagraph, string parentUid, CCMLScript script) {
      LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
      NGPluginParagraphFactPano para = new NGPluginParagraphFactPano();
      SetDefaultProperties(legacyParagraph, para, parentUid); // using default as base
      results.Add(para);

      // symbols translation map
      Dictionary<string, string> symbols = new Dictionary<string, string>() {
      { "next", "arrow" }, { "more", "bent" }, { "cloud", "cloud" }, { "download", "download" },
      { "document", "gear" }, { "info", "info" }, { "link", "triangle" },
    };

      foreach (CCMLTag tag in script.GetAllTags()) {
        if (tag.BaseTag == "picture") {
          // The picture uid is translated directly without a type check; a later picture tag
          // replaces an earlier one.
          para.PictureUID = ProjectImporter.Matches.LegacyUidToUid(tag.GetAttributeValue("uid", ""));
        }
        if (tag.BaseTag == "param") {
          string paramName = tag.GetAttributeValue("name", "");
          string paramValue = tag.GetAttributeValue("value", "");

          if (paramName == "caption") {
            para.SubCaption = paramValue;
          }
          if (paramName == "abstract") {
            para.Text = new XElement("p", paramValue).ToString(SaveOptions.DisableFormatting);
          }
        }
        // An item is appended even when all of its attributes are empty, which yields an empty
        // item element.
        if (tag.BaseTag == "item") {
          XElement item = new XElement("item");
          if (tag.GetAttributeValue("uid", "") != "") {
            if (tag.GetAttributeValue("uid", "").StartsWith("URL:")) {
              item.Add(new XElement("link", tag.GetAttributeValue("uid", "").Substring(4)));
            }
            if (tag.GetAttributeValue("uid", "").StartsWith("UID:")) {
              item.Add(new XElement("link", ProjectImporter.GetLinkForUid(tag.GetAttributeValue("uid", "").Substring(4))));
            }
          }
          if (tag.GetAttributeValue("caption", "") != "") {
            item.Add(new XElement("caption", tag.GetAttributeValue("caption", "")));
          }
          // Icon names are looked up in the small map above, for example next gives arrow and info
          // gives info. Unknown names add no icon element.
          if ((tag.GetAttributeValue("icon", "") != "") && symbols.ContainsKey(tag.GetAttributeValue("icon", ""))) {
            item.Add(new XElement("icon", symbols[tag.GetAttributeValue("icon", "")]));
          }
          para.Items.Add(item.ToString(SaveOptions.DisableFormatting));
        }


      }

      if (controllerFactPano == null) {
        controllerFactPano = new NGObjectController<NGPluginParagraphFactPano>(ProjectImporter.Session);
      }
      controllerFactPano.Save(para, true, false, false, false, true);
      return results;
    }

    /// <summary>
    /// Carries over the picture list and two params: the autospin delay and the reflection flag.
    /// </summary>
    LegacyParagraphConverterResults ConvertKaleidoscope(LegacyParagraph legacyParagraph, string parentUid, CCMLScript script) {
      LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
      NGPluginParagraphKaleidoscope para = new NGPluginParagraphKaleidoscope();
      SetDefaultProperties(legacyParagraph, para, parentUid); // using default as base
      results.Add(para);
      para.ItemsSource = NGBouquet.ItemSources.Manual;
      para.Items = ConvertPictureBouquet(script);


      foreach (CCMLTag tagParam in script.GetAllTags()) {
        if (tagParam.BaseTag == "param") {
          string paramName = tagParam.GetAttributeValue("name", "");
          string paramValue = tagParam.GetAttributeValue("value", "");
          if (paramName == "autospin") {
            // The autospin delay is capped at 15: 20 becomes 15 and 8 stays 8. There is no lower
            // bound, and a non-numeric value throws.
            para.Delay = Math.Min(Int32.Parse(paramValue), 15);
          }

          if (paramName == "reflection") {
            para.Reflection = paramValue == "1";
          }
        }
      }

      if (controllerKaleidoscope == null) {
        controllerKaleidoscope = new NGObjectController<NGPluginParagraphKaleidoscope>(ProjectImporter.Session);
      }
      controllerKaleidoscope.Save(para, true, false, false, false, true);
      return results;
    }

    /// <summary>
    /// Builds a pictures paragraph from picture tags and caption styling params. Caption position
    /// and color are gathered first and then written into every captioned item.
    /// </summary>
    LegacyParagraphConverterResults ConvertPictures(LegacyParagraph legacyParagraph, string parentUid, CCMLScript script, bool panorama) {
      LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
      NGPluginParagraphPictures para = new NGPluginParagraphPictures();
      SetDefaultProperties(legacyParagraph, para, parentUid); // using default as base
      results.Add(para);

      string posCaption = "TopLeft";
      string posColor = "ffffff";

      // added counts every picture tag, including ones that do not resolve to an imported picture.
      // The total becomes the preview data.
      int added = 0;
      foreach (CCMLTag tagParam in script.GetAllTags()) {
        if (tagParam.BaseTag == "picture") {
          added++;
        }
        if (tagParam.BaseTag == "param") {
          string paramName = tagParam.GetAttributeValue("name", "");
          string paramValue = tagParam.GetAttributeValue("value", "");

          if (paramName == "format") {
            if (paramValue == "3by1") {
              para.PictureRatio = NGPicture.CropSetting.CropRatios.Ratio3by1;
            }
            if (paramValue == "2by1") {
              para.PictureRatio = NGPicture.CropSetting.CropRatios.Ratio2by1;
            }
            if (paramValue == "16by9") {
              para.PictureRatio = NGPicture.CropSetting.CropRatios.Ratio16by9;
            }
            if (paramValue == "3by2") {
              para.PictureRatio = NGPicture.CropSetting.CropRatios.Ratio3by2;
            }
            if (paramValue == "4by3") {
              para.PictureRatio = NGPicture.CropSetting.CropRatios.Ratio4by3;
            }
            if (paramValue == "3by4") {
              para.PictureRatio = NGPicture.CropSetting.CropRatios.Ratio3by4;
            }
            if (paramValue == "2by3") {
              para.PictureRatio = NGPicture.CropSetting.CropRatios.Ratio2by3;
            }
            if (paramValue == "1by1") {
              para.PictureRatio = NGPicture.CropSetting.CropRatios.Ratio1by1;
            }
          }
          if (paramName == "position") {
            // Legacy lowercase position names map to capitalized values. Unknown names keep the
            // previous choice, which starts at TopLeft.
            if (paramValue == "topleft") { posCaption = "TopLeft"; }
            if (paramValue == "topright") { posCaption = "TopRight"; }
            if (paramValue == "bottomright") { posCaption = "BottomRight"; }
            if (paramValue == "bottomleft") { posCaption = "BottomLeft"; }
            if (paramValue == "center") { posCaption = "Center"; }
          }
          if (paramName == "color") {
            posColor = paramValue.Substring(1).ToLowerInvariant();
          }
          if (paramName == "bold") {
            para.CaptionBold = paramValue == "1";
          }
          if (paramName == "italic") {
            para.CaptionItalic = paramValue == "1";
          }
          if (paramName == "shadow") {
            para.CaptionShadow = paramValue == "1";
          }
          if (paramName == "uppercase") {
            para.CaptionUppercase = paramValue == "1";
          }
          if (paramName == "wide") {
            para.CaptionWide = paramValue == "1";
          }
          if (paramName == "animate") {
            para.Animate = paramValue == "1";
          }
          if (paramName == "margin") {
            para.PictureMargin = Int32.Parse(paramValue);
          }
          if (paramName == "padding") {
            para.PicturePadding = Int32.Parse(paramValue);
          }
          if (paramName == "size") {
            para.CaptionSize = Int32.Parse(paramValue);
          }

        }
      }

      para.PreviewData = added.ToString();
      para.Panorama = panorama;
      // Items are built after the scan, so the position and color params apply to every item
      // regardless of where they appear in the script.
      para.Items = ConvertPicturesItems(script, posCaption, posColor); //the custom items

      if (controllerPictures == null) {
        controllerPictures = new NGObjectController<NGPluginParagraphPictures>(ProjectImporter.Session);
      }
      controllerPictures.Save(para, true, false, false, false, true);
      return results;
    }

    /// <summary>
    /// Carries over the picture list and maps the legacy aspect ratio onto the band crop.
    /// </summary>
    LegacyParagraphConverterResults ConvertPanoramaBand(LegacyParagraph legacyParagraph, string parentUid, CCMLScript script) {
      LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
      NGPluginParagraphPanoramaBand para = new NGPluginParagraphPanoramaBand();
      SetDefaultProperties(legacyParagraph, para, parentUid); // using default as base
      results.Add(para);

      para.Items = ConvertPictureBouquet(script); //the custom items
      para.ItemsSource = NGBouquet.ItemSources.Manual;

      foreach (CCMLTag tagParam in script.GetAllTags()) {
        if (tagParam.BaseTag == "param") {
          string paramName = tagParam.GetAttributeValue("name", "");
          string paramValue = tagParam.GetAttributeValue("value", "");
          // Ratios use underscore notation; values not listed leave the paragraph's initial crop.
          if (paramName == "aspectratio") {
            if (paramValue == "16_9") {
              para.Crop = NGPicture.CropSetting.CropRatios.Ratio16by9;
            }
            if (paramValue == "3_2") {
              para.Crop = NGPicture.CropSetting.CropRatios.Ratio16by9;
            }
            if (paramValue == "4_3") {
              para.Crop = NGPicture.CropSetting.CropRatios.Ratio4by3;
            }
            if (paramValue == "1_1") {
              para.Crop = NGPicture.CropSetting.CropRatios.Ratio1by1;
            }
            if (paramValue == "3_4") {
              para.Crop = NGPicture.CropSetting.CropRatios.Ratio3by4;
            }
          }
        }
      }

      if (controllerPanoramaBand == null) {
        controllerPanoramaBand = new NGObjectController<NGPluginParagraphPanoramaBand>(ProjectImporter.Session);
      }
      controllerPanoramaBand.Save(para, true, false, false, false, true);
      return results;
    }

    /// <summary>
    /// Only the picture list, with its caption overrides, is carried over.
    /// </summary>
    LegacyParagraphConverterResults ConvertTouchSliderXXL(LegacyParagraph legacyParagraph, string parentUid, CCMLScript script) {
      LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
      NGPluginParagraphTouchSliderXXL para = new NGPluginParagraphTouchSliderXXL();
      SetDefaultProperties(legacyParagraph, para, parentUid); // using default as base
      results.Add(para);

      para.Items = ConvertPictureBouquet(script); //the custom items
      para.ItemsSource = NGBouquet.ItemSources.Manual;

      if (controllerTouchSliderXXL == null) {
        controllerTouchSliderXXL = new NGObjectController<NGPluginParagraphTouchSliderXXL>(ProjectImporter.Session);
      }
      controllerTouchSliderXXL.Save(para, true, false, false, false, true);
      return results;
    }

    /// <summary>
    /// Only the picture list, with its caption overrides, is carried over.
    /// </summary>
    LegacyParagraphConverterResults ConvertFlowSlider(LegacyParagraph legacyParagraph, string parentUid, CCMLScript script) {
      LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
      NGPluginParagraphFlowSlider para = new NGPluginParagraphFlowSlider();
      SetDefaultProperties(legacyParagraph, para, parentUid); // using default as base
      results.Add(para);

      para.Items = ConvertPictureBouquet(script); //the custom items
      para.ItemsSource = NGBouquet.ItemSources.Manual;

      if (controllerFlowSlider == null) {
        controllerFlowSlider = new NGObjectController<NGPluginParagraphFlowSlider>(ProjectImporter.Session);
      }
      controllerFlowSlider.Save(para, true, false, false, false, true);
      return results;
    }

    /// <summary>
    /// Shared by several legacy uids. The caller picks the navigation style, which is also stored
    /// as preview data. Crop ratios can come from a ratio param (portrait or landscape) or an
    /// aspectratio param, and either one sets the main and thumbnail crops together.
    /// </summary>
    LegacyParagraphConverterResults ConvertSlideshow(LegacyParagraph legacyParagraph, string parentUid, CCMLScript script, NGPluginParagraphSlideShow.NavigationStyles style) {
      LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
      NGPluginParagraphSlideShow para = new NGPluginParagraphSlideShow();
      SetDefaultProperties(legacyParagraph, para, parentUid); // using default as base
      results.Add(para);

      para.Items = ConvertPictureBouquet(script); //the custom items
      para.ItemsSource = NGBouquet.ItemSources.Manual;
      para.NavigationStyle = style;
      para.PreviewData = para.NavigationStyle.EnumToString();

      // find the paragraph params
      foreach (CCMLTag tagParam in script.GetAllTags()) {
        if (tagParam.BaseTag == "param") {
          string paramName = tagParam.GetAttributeValue("name", "");
          string paramValue = tagParam.GetAttributeValue("value", "");
          if (paramName == "ratio") {
            if (paramValue == "portrait") {
              para.CropRatioThumbnails = NGPicture.CropSetting.CropRatios.Ratio3by4;
              para.CropRatioMain = NGPicture.CropSetting.CropRatios.Ratio3by4;
            }
            if (paramValue == "landscape") {
              para.CropRatioThumbnails = NGPicture.CropSetting.CropRatios.Ratio4by3;
              para.CropRatioMain = NGPicture.CropSetting.CropRatios.Ratio4by3;
            }
          }
          // Two legacy ratios fold into each portrait and landscape target: 3_4 and 2_3 give 3by4,
          // and 4_3 and 3_2 give 4by3. When both ratio and aspectratio appear, the later tag wins.
          if (paramName == "aspectratio") {
            if ((paramValue == "3_4") || (paramValue == "2_3")) {
              para.CropRatioThumbnails = NGPicture.CropSetting.CropRatios.Ratio3by4;
              para.CropRatioMain = NGPicture.CropSetting.CropRatios.Ratio3by4;
            }
            if ((paramValue == "4_3") || (paramValue == "3_2")) {
              para.CropRatioThumbnails = NGPicture.CropSetting.CropRatios.Ratio4by3;
              para.CropRatioMain = NGPicture.CropSetting.CropRatios.Ratio4by3;
            }
            if ((paramValue == "1_1")) {
              para.CropRatioThumbnails = NGPicture.CropSetting.CropRatios.Ratio1by1;
              para.CropRatioMain = NGPicture.CropSetting.CropRatios.Ratio1by1;
            }
          }
        }
      }

      if (controllerSlideShow == null) {
        controllerSlideShow = new NGObjectController<NGPluginParagraphSlideShow>(ProjectImporter.Session);
      }
      controllerSlideShow.Save(para, true, false, false, false, true);
      return results;
    }

    /// <summary>
    /// Used for the lightbox, popup and touch-matrix uids; column and row counts come from params.
    /// </summary>
    LegacyParagraphConverterResults ConvertPictureMatrix(LegacyParagraph legacyParagraph, string parentUid, CCMLScript script) {
      LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
      NGPluginParagraphPictureMatrix para = new NGPluginParagraphPictureMatrix();
      SetDefaultProperties(legacyParagraph, para, parentUid); // using default as base
      results.Add(para);

      para.Items = ConvertPictureBouquet(script); //the custom items
      para.ItemsSource = NGBouquet.ItemSources.Manual;

      // find the paragraph params
      foreach (CCMLTag tagParam in script.GetAllTags()) {
        if (tagParam.BaseTag == "param") {
          string paramName = tagParam.GetAttributeValue("name", "");
          string paramValue = tagParam.GetAttributeValue("value", "");
          if (paramName == "colcount") {
            para.ColCount = tagParam.GetAttributeValueInt("value", 0);
          }
          if (paramName == "rowcount") {
            // The presence of rowcount alone turns on multi-page mode, even when its value is 0.
            para.MaxRowCount = tagParam.GetAttributeValueInt("value", 0);
            para.MultiPage = true;
          }
        }
      }
      if (controllerPictureMatrix == null) {
        controllerPictureMatrix = new NGObjectController<NGPluginParagraphPictureMatrix>(ProjectImporter.Session);
      }
      controllerPictureMatrix.Save(para, true, false, false, false, true);
      return results;
    }

    /// <summary>
    /// Only the picture list, with its caption overrides, is carried over.
    /// </summary>
    LegacyParagraphConverterResults ConvertCarousel(LegacyParagraph legacyParagraph, string parentUid, CCMLScript script) {
      LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
      NGPluginParagraphCarousel para = new NGPluginParagraphCarousel();
      SetDefaultProperties(legacyParagraph, para, parentUid); // using default as base
      results.Add(para);

      para.Items = ConvertPictureBouquet(script); //the custom items
      para.ItemsSource = NGBouquet.ItemSources.Manual;

      if (controllerCarousel == null) {
        controllerCarousel = new NGObjectController<NGPluginParagraphCarousel>(ProjectImporter.Session);
      }
      controllerCarousel.Save(para, true, false, false, false, true);
      return results;
    }

    // **********************
    // Helper functions
    // **********************

    // Convert any list to the the new bouquet-XML
    private string ConvertPictureBouquet(CCMLScript script) {
      // Collects picture tags into a bouquet in script order and returns its items XML. Tags
      // without a match, or matched to something that is not a picture, are skipped, so a script
      // with no resolvable pictures yields an empty bouquet.
      NGBouquet bouquet = new NGBouquet();

      // find the paragraph params
      foreach (CCMLTag tagPicture in script.GetAllTags()) {
        if (tagPicture.BaseTag == "picture") {
          string legacyUid = tagPicture.GetAttributeValue("uid", "");
          LegacyObjectMatch legacyMatch = ProjectImporter.Matches.FindByLegacyUid(legacyUid);
          if (legacyMatch != null) {
            NGPicture picture = legacyMatch.ImportedObject as NGPicture;
            if (picture != null) {
              NGBouquetItem item = new NGBouquetItem(picture);
              // Any caption attribute that is present, even an empty one, overrides the picture's
              // own caption.
              if (tagPicture.Attributes.ContainsKey("caption")) {
                // has caption
                item.Caption = tagPicture.Attributes["caption"];
                item.OverrideCaption = true;
              }
              bouquet.Items.Add(item);
            }
          }
        }
      }
      return bouquet.ItemsXML;
    }

    // convert list to endless slider format
    private string ConvertEndlessBouquet(CCMLScript script) {
      // Works like ConvertPictureBouquet and also adds a link override for each picture whose link
      // attribute starts with URL: or UID:. Other link values leave the picture's own link.
      NGBouquet bouquet = new NGBouquet();

      // find the paragraph params
      foreach (CCMLTag tagPicture in script.GetAllTags()) {
        if (tagPicture.BaseTag == "picture") {
          string legacyUid = tagPicture.GetAttributeValue("uid", "");
          LegacyObjectMatch legacyMatch = ProjectImporter.Matches.FindByLegacyUid(legacyUid);
          if (legacyMatch != null) {
            NGPicture picture = legacyMatch.ImportedObject as NGPicture;
            if (picture != null) {
              NGBouquetItem item = new NGBouquetItem(picture);
              if (tagPicture.Attributes.ContainsKey("caption")) {
                item.Caption = tagPicture.Attributes["caption"];
                item.OverrideCaption = true;
              }
              if (tagPicture.Attributes.ContainsKey("link")) {
                if (tagPicture.Attributes["link"].StartsWith("URL:")) {
                  item.Link = new NGLink(tagPicture.Attributes["link"].Substring(4));
                  item.OverrideLink = true;
                }
                if (tagPicture.Attributes["link"].StartsWith("UID:")) {
                  item.Link = new NGLink(ProjectImporter.GetLinkForUid(tagPicture.Attributes["link"].Substring(4)));
                  item.OverrideLink = true;
                }
              }
              bouquet.Items.Add(item);
            }
          }
        }
      }
      return bouquet.ItemsXML;
    }

    // convert list with bigger images
    private string ConvertSliderList(CCMLScript script) {
      // Builds the slider items as plain XML with picture and optional caption elements rather
      // than through NGBouquet; unresolved pictures are skipped.
      XElement sliderItems = new XElement("item");
      // find the paragraph params
      foreach (CCMLTag tagPicture in script.GetAllTags()) {
        if (tagPicture.BaseTag == "picture") {
          LegacyObjectMatch legacyMatch = ProjectImporter.Matches.FindByLegacyUid(tagPicture.GetAttributeValue("uid", ""));
          if (legacyMatch != null) {
            NGPicture picture = legacyMatch.ImportedObject as NGPicture;
            if (picture != null) {
              XElement sliderItem = new XElement("item", new XElement("picture", picture.ObjectUID));
              if (tagPicture.Attributes.ContainsKey("caption")) {
                sliderItem.Add(new XElement("caption", tagPicture.Attributes["caption"]));
              }
              sliderItems.Add(sliderItem);
            }
          }
        }
      }
      // Serialized with default formatting, unlike most XML strings in this class, which use
      // SaveOptions.DisableFormatting.
      return sliderItems.ToString();

    }

    // generate a picture list
    private string ConvertPicturesItems(CCMLScript script, string position, string color) {
      // Each resolved picture becomes an item with its pictureuid. Captioned items also get the
      // shared position and color; uncaptioned ones get neither. Links follow the URL:/UID: prefix
      // rule.
      XElement items = new XElement("items");
      // find the paragraph params
      foreach (CCMLTag tagPicture in script.GetAllTags()) {
        if (tagPicture.BaseTag == "picture") {
          LegacyObjectMatch legacyMatch = ProjectImporter.Matches.FindByLegacyUid(tagPicture.GetAttributeValue("uid", ""));
          if (legacyMatch != null) {
            NGPicture picture = legacyMatch.ImportedObject as NGPicture;
            if (picture != null) {
              XElement item = new XElement("item", new XElement("pictureuid", picture.ObjectUID));

              if (tagPicture.Attributes.ContainsKey("caption")) {
                item.Add(new XElement("caption", tagPicture.Attributes["caption"]));
                item.Add(new XElement("pictureposition", position));
                item.Add(new XElement("picturecolor", color));
              }

              if (tagPicture.Attributes.ContainsKey("link")) {
                if (tagPicture.Attributes["link"].StartsWith("URL:")) {
                  item.Add(new XElement("link", tagPicture.Attributes["link"].Substring(4)));
                }
                if (tagPicture.Attributes["link"].StartsWith("UID:")) {
                  item.Add(new XElement("link", ProjectImporter.GetLinkForUid(tagPicture.Attributes["link"].Substring(4))));
                }
              }

              items.Add(item);
            }
          }
        }
      }
      return items.ToString() ;
    }

    // *********************
    // Helper classes
    // *********************

    private class ShopTeaserHelper {
      /// <summary>
      /// The session passed in by the outer converter; it is used only to create the shop teaser
      /// controller.
      /// </summary>
      private NGSession session;
      public ShopTeaserHelper(NGSession session) {
        this.session = session;
      }

      /// <summary>
      /// Created on first use and reused for later shop teasers.
      /// </summary>
      NGObjectController<NGPluginParagraphShopTeaser> controllerShopTeaser;
      /// <summary>
      /// Fills and saves a grid shop teaser and appends it to the caller's results. Manual mode
      /// lists the bouquet; otherwise the children of uidTopic are listed. There is no folder mode,
      /// since ConvertShopTeaser calls this only when topicmode was not set.
      /// </summary>
      internal void ConvertShopTeaser(LegacyParagraph legacyParagraph, string parentUid, LegacyParagraphConverterResults results, string uidTopic, bool manual, int cols, NGBouquet bouquet) {
        NGPluginParagraphShopTeaser para = new NGPluginParagraphShopTeaser();
        para.Caption = legacyParagraph.Caption;
        para.ParentUID = parentUid;
        para.Hide = !legacyParagraph.Visible;
        para.TeaserStyle = "NGPluginShopTeaserGrid";
        para.PreviewData = para.TeaserStyle;
        // The column count is stored under the key cols, whereas the regular teaser uses columns.
        para.Configuration["cols"] = NG.IntToString(cols);
        if (manual) {
          para.ItemsSource = NGBouquet.ItemSources.Manual;
          para.Items = bouquet.ItemsXML;
        } else {
          para.ItemsSource = NGBouquet.ItemSources.ChildPages;
          para.ItemsParentUID = uidTopic;
        }
        if (controllerShopTeaser == null) {
          controllerShopTeaser = new NGObjectController<NGPluginParagraphShopTeaser>(session);
        }
        controllerShopTeaser.Save(para, true, false, false, false, true);
        results.Add(para);
      }


    }
  }
}
