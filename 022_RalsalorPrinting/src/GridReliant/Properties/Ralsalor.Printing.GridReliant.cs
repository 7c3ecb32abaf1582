/*
 * Exposes the assembly's localized strings as static read-only properties that all read through
 * one lazily created ResourceManager. In the first group of properties, each lookup key is the
 * result of passing a number to gd.bxf, so the key cannot be seen in this code. The second group
 * goes through KeyedResourceManager and uses each property's own identifier as its key, through
 * nameof. Every lookup passes the shared resourceCulture, so setting Culture changes the language
 * of all later reads in both groups. No string is cached here: each property get makes a fresh
 * GetString call on the cached manager.
 */
namespace Ralsalor.Printing.GridReliant.Properties
{
    /// <summary>
    /// All members are static. Nothing here reads instance state, and the internal constructor
    /// stops code outside this assembly from creating instances.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources
    {
        /// <summary>
        /// Stays null until the first ResourceManager get and holds the manager from then on, so no
        /// resource lookup is set up until a string is first requested.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Passed to every GetString call below. While it is null, which is its default,
        /// ResourceManager uses the calling thread's CurrentUICulture at the moment of each lookup,
        /// so two reads can return different languages if the UI culture changes between them.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// The constructor lets the class be instantiated only inside the assembly. The attribute
        /// silences the analyzer warning that nothing calls it.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        /// <summary>
        /// Both property groups go through this getter, so they share one manager, one base name
        /// and one embedded resource set. A change to the base name therefore affects every string
        /// in the class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // A manager is built only while none has been stored. Later gets skip construction
                // and return the stored instance.
                if ((resourceMan == null))
                {
                    // The base name comes from gd.bxf(7058) and is resolved against this class's
                    // own assembly, where Resources.resx is embedded under that number.
                    var temp = new global::System.Resources.ResourceManager(gd.bxf(7058), typeof(Resources).Assembly);
                    // The field is set only after the constructor returns. If construction throws,
                    // the field stays null and the next get tries again instead of caching a
                    // broken state.
                    resourceMan = temp;
                }
                // After the first call, every call returns the same instance, so loaded resource
                // sets are reused rather than read again for each property.
                return resourceMan;
            }
        }

        /// <summary>
        /// The backing field is static, so setting this property is process-wide: a change made
        /// from any caller alters the language every later caller receives.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                // The value is not checked, and null is accepted, which restores lookup by
                // CurrentUICulture. Example: with Culture set to fr-CA, a lookup tries fr-CA, then
                // fr, then the neutral resources embedded in this assembly.
                resourceCulture = value;
            }
        }

        /// <summary>
        /// The key comes from gd.bxf(7108), not from the property name. Renaming this property
        /// leaves the entry it reads unchanged, while changing the number makes it read a different
        /// entry.
        /// </summary>
        public static string BarcodeErrorCodeHeightTooLarge
        {
            get
            {
                // Each get makes a fresh lookup. If the resources load but hold no entry for the
                // key, GetString returns null and the caller receives null, not an exception.
                return ResourceManager.GetString(gd.bxf(7108), resourceCulture);
            }
        }

        /// <summary>
        /// This reads a different number than BarcodeErrorCodeHeightTooLarge. Giving each property
        /// its own number is the only thing that keeps the two texts apart, so a copied line with
        /// an unchanged number would return the neighbour's text.
        /// </summary>
        public static string BarcodeErrorCodeHeightTooSmall
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(7139), resourceCulture);
            }
        }

        /// <summary>
        /// The numbers do not run in the order of the properties, and nothing in this class depends
        /// on them being sorted or adjacent.
        /// </summary>
        public static string BarcodeErrorCodeNotAllowed
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(6658), resourceCulture);
            }
        }

        /// <summary>
        /// Returns the stored text unchanged. This getter does no measuring, comparing or
        /// formatting.
        /// </summary>
        public static string BarcodeErrorCodeWidthTooLarge
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(6685), resourceCulture);
            }
        }

        public static string BarcodeErrorCodeWidthTooSmall
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(6715), resourceCulture);
            }
        }

        /// <summary>
        /// When Culture is null, the language of this message follows the UI culture of the thread
        /// that reads it.
        /// </summary>
        public static string BarcodeErrorDataMatrixTooSmall
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(6745), resourceCulture);
            }
        }

        /// <summary>
        /// Like the other barcode error texts, this is read again on every access, so a Culture
        /// change takes effect on the next read without restarting anything.
        /// </summary>
        public static string BarcodeErrorNarrowElementTooBig
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(6776), resourceCulture);
            }
        }

        /// <summary>
        /// This name and ValidationMessageBarcodeHeightTooBigErrorTypeDescription read separate
        /// entries, so translating one does not update the other.
        /// </summary>
        public static string BarcodeHeightTooBigErrorTypeName
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(6808), resourceCulture);
            }
        }

        /// <summary>
        /// This is paired by name with ValidationMessageBarcodeWidthTooBigErrorTypeDescription, but
        /// the two are separate entries with separate numbers.
        /// </summary>
        public static string BarcodeWidthTooBigErrorTypeName
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(6841), resourceCulture);
            }
        }

        /// <summary>
        /// Renaming this property breaks only its callers, because gd.bxf(6873) chooses the
        /// resource entry, not the property name.
        /// </summary>
        public static string DataImportAlignmenCenterComboOption
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(6873), resourceCulture);
            }
        }

        /// <summary>
        /// The three alignment options read three separate entries, and nothing in this class
        /// orders them or groups them into a list.
        /// </summary>
        public static string DataImportAlignmentLeftComboOption
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(6909), resourceCulture);
            }
        }

        public static string DataImportAlignmentRightComboOption
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(6432), resourceCulture);
            }
        }

        /// <summary>
        /// The settings description and the label below it are separate entries, so each needs its
        /// own translation in every culture's resources.
        /// </summary>
        public static string DataImportAlignmentSettingsDescription
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(6468), resourceCulture);
            }
        }

        /// <summary>
        /// This returns only the label text and carries no setting value.
        /// </summary>
        public static string DataImportAlignmentSettingsLabel
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(6507), resourceCulture);
            }
        }

        /// <summary>
        /// This and DataImportBoldSettingsLabel follow the same description and label pairing as
        /// the other data import settings, each with its own number.
        /// </summary>
        public static string DataImportBoldSettingsDescription
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(6540), resourceCulture);
            }
        }

        public static string DataImportBoldSettingsLabel
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(6574), resourceCulture);
            }
        }

        /// <summary>
        /// If an entry is missing from a culture-specific resource set, the neutral text is used. A
        /// null result appears only when the neutral resources also lack the key.
        /// </summary>
        public static string DataImportChooseValueLabel
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(6602), resourceCulture);
            }
        }

        public static string DataImportCountSettingsDescription
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(6629), resourceCulture);
            }
        }

        /// <summary>
        /// The number given to gd.bxf here differs from the one used by
        /// DataImportCountSettingsDescription, so the two can be translated separately.
        /// </summary>
        public static string DataImportCountSettingsLabel
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(6152), resourceCulture);
            }
        }

        /// <summary>
        /// This reads a different entry from CutOptionSettingsHeading in the name-keyed group
        /// further down.
        /// </summary>
        public static string DataImportCutOptionSettingsDescription
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(6181), resourceCulture);
            }
        }

        public static string DataImportCutOptionSettingsLabel
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(6220), resourceCulture);
            }
        }

        /// <summary>
        /// This is returned as one string, and any line breaks stored in the entry come back
        /// unchanged.
        /// </summary>
        public static string DataImportDropBoxText
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(6253), resourceCulture);
            }
        }

        /// <summary>
        /// This drop text and DataImportDropBoxText read separate entries under separate numbers.
        /// </summary>
        public static string DataImportDropTextForGrid
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(6275), resourceCulture);
            }
        }

        /// <summary>
        /// This reads a different entry from FontFamilySettingsHeading in the name-keyed group.
        /// </summary>
        public static string DataImportFontFamilyNameSettingsDescription
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(6301), resourceCulture);
            }
        }

        public static string DataImportFontFamilyNameSettingsLabel
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(6345), resourceCulture);
            }
        }

        /// <summary>
        /// This reads a different entry from FontSizeSettingsHeading further down, even though the
        /// two names are close.
        /// </summary>
        public static string DataImportFontSizeSettingsDescription
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(6383), resourceCulture);
            }
        }

        public static string DataImportFontSizeSettingsLabel
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1813), resourceCulture);
            }
        }

        /// <summary>
        /// This lookup takes no arguments. The text is the same for every caller under a given
        /// culture.
        /// </summary>
        public static string DataImportFromTemplateValueLabel
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1845), resourceCulture);
            }
        }

        /// <summary>
        /// This returns label text only. No scaling is computed here.
        /// </summary>
        public static string DataImportGridScaleFit
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1878), resourceCulture);
            }
        }

        /// <summary>
        /// This reads a different entry from ItalicSettingsHeading in the name-keyed group.
        /// </summary>
        public static string DataImportItalicSettingsDescription
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1901), resourceCulture);
            }
        }

        public static string DataImportItalicSettingsLabel
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1937), resourceCulture);
            }
        }

        /// <summary>
        /// This and the label below are both read at call time. No value is fixed when the class
        /// loads.
        /// </summary>
        public static string DataImportMarkerLengthSettingsDescription
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1967), resourceCulture);
            }
        }

        public static string DataImportMarkerLengthSettingsLabel
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(2009), resourceCulture);
            }
        }

        /// <summary>
        /// This header text is independent of the individual settings labels around it. Each is its
        /// own entry.
        /// </summary>
        public static string DataImportMoreSettingsHeader
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(2045), resourceCulture);
            }
        }

        /// <summary>
        /// DataImportNoComboOption and DataImportYesComboOption return localized text. Comparing
        /// these strings to decide yes or no would give different results under different Culture
        /// values.
        /// </summary>
        public static string DataImportNoComboOption
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1562), resourceCulture);
            }
        }

        /// <summary>
        /// This reads a different entry from OrientationHeading in the name-keyed group.
        /// </summary>
        public static string DataImportOrientation
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1586), resourceCulture);
            }
        }

        public static string DataImportOrientationDescription
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1608), resourceCulture);
            }
        }

        /// <summary>
        /// The number here is only paired with this property. Reusing it in another getter would
        /// return this same text there.
        /// </summary>
        public static string DataImportRowSettingsLabel
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1641), resourceCulture);
            }
        }

        /// <summary>
        /// This reads a different entry from UnderlineSettingsHeading in the name-keyed group.
        /// </summary>
        public static string DataImportUnderlineSettingsDescription
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1668), resourceCulture);
            }
        }

        public static string DataImportUnderlineSettingsLabel
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1707), resourceCulture);
            }
        }

        /// <summary>
        /// This tooltip text is fetched anew on each read, so a UI that caches it will not see a
        /// later Culture change.
        /// </summary>
        public static string DataImportValidationTooltip
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1740), resourceCulture);
            }
        }

        public static string DataImportYesComboOption
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1768), resourceCulture);
            }
        }

        /// <summary>
        /// The barcode editor strings from here on use the same lookup as above, with one number
        /// per property.
        /// </summary>
        public static string EditBarcode1DRenderChecksum
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1281), resourceCulture);
            }
        }

        /// <summary>
        /// This settings caption and EditBarcode1DShowChecksum read separate entries.
        /// </summary>
        public static string EditBarcode1DSettings
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1309), resourceCulture);
            }
        }

        public static string EditBarcode1DShowChecksum
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1331), resourceCulture);
            }
        }

        public static string EditBarcode1DShowText
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1357), resourceCulture);
            }
        }

        /// <summary>
        /// This reads a different entry from EditImageDialogAutoSize and from ImgAutoSize16, even
        /// though the names overlap.
        /// </summary>
        public static string EditBarcodeAutoSize
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1379), resourceCulture);
            }
        }

        public static string EditBarcodeCodeTypeHeader
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1399), resourceCulture);
            }
        }

        public static string EditBarcodeDataMatrixSettings
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1425), resourceCulture);
            }
        }

        /// <summary>
        /// This dialog title is read on each access, like every other property here.
        /// </summary>
        public static string EditBarcodeDialogTitle
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1455), resourceCulture);
            }
        }

        public static string EditBarcodeDotSize
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1478), resourceCulture);
            }
        }

        /// <summary>
        /// This returns caption text only. No error correction level is chosen or checked in this
        /// getter.
        /// </summary>
        public static string EditBarcodeErrorCorrection
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1497), resourceCulture);
            }
        }

        /// <summary>
        /// The height and width captions for barcodes are separate entries from the image dialog's
        /// target height and width captions.
        /// </summary>
        public static string EditBarcodeHeight
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1524), resourceCulture);
            }
        }

        public static string EditBarcodeInvertColors
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1030), resourceCulture);
            }
        }

        public static string EditBarcodeNarrowElement
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1054), resourceCulture);
            }
        }

        /// <summary>
        /// The Pdf417, QR and DataMatrix settings captions each have their own number and are not
        /// derived from one another.
        /// </summary>
        public static string EditBarcodePdf417Settings
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1079), resourceCulture);
            }
        }

        public static string EditBarcodePreviewHeader
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1105), resourceCulture);
            }
        }

        /// <summary>
        /// This and EditBarcodeQrUseUtf are separate captions that happen to sit next to each
        /// other.
        /// </summary>
        public static string EditBarcodeQrDisableEci
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1130), resourceCulture);
            }
        }

        public static string EditBarcodeQrQuietZoneSize
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1154), resourceCulture);
            }
        }

        public static string EditBarcodeQrSettings
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1181), resourceCulture);
            }
        }

        public static string EditBarcodeQrSize
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1203), resourceCulture);
            }
        }

        public static string EditBarcodeQrUseUtf
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1221), resourceCulture);
            }
        }

        /// <summary>
        /// This prompt text comes back as stored. Nothing in this getter depends on whether a
        /// barcode type has been chosen.
        /// </summary>
        public static string EditBarcodeSelectTypeToStart
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1241), resourceCulture);
            }
        }

        public static string EditBarcodeWidth
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1270), resourceCulture);
            }
        }

        /// <summary>
        /// The image dialog strings that follow use lower numbers than the barcode strings above,
        /// but number size has no meaning inside this class.
        /// </summary>
        public static string EditImageDialogAutoSize
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(775), resourceCulture);
            }
        }

        public static string EditImageDialogBlackSamplingLevel
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(799), resourceCulture);
            }
        }

        /// <summary>
        /// If the neutral resources for this assembly cannot be found at all, GetString throws
        /// MissingManifestResourceException instead of returning null.
        /// </summary>
        public static string EditImageDialogChooseImage
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(833), resourceCulture);
            }
        }

        public static string EditImageDialogPreserveColorImage
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(860), resourceCulture);
            }
        }

        public static string EditImageDialogTargetImageHeight
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(894), resourceCulture);
            }
        }

        public static string EditImageDialogTargetImageWidth
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(927), resourceCulture);
            }
        }

        /// <summary>
        /// This dialog title and EditBarcodeDialogTitle are separate entries.
        /// </summary>
        public static string EditImageDialogTitle
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(959), resourceCulture);
            }
        }

        /// <summary>
        /// This reads a different entry from RibbonAddColumnTooltip, so the layout editor tooltip
        /// and the ribbon tooltip can differ.
        /// </summary>
        public static string EditLayoutAddColumnTooltip
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(980), resourceCulture);
            }
        }

        /// <summary>
        /// This reads a different entry from RibbonAddRowTooltip.
        /// </summary>
        public static string EditLayoutAddRowTooltip
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(1007), resourceCulture);
            }
        }

        /// <summary>
        /// EditLayoutBack and EditLayoutFront are separate entries with unrelated numbers.
        /// </summary>
        public static string EditLayoutBack
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(519), resourceCulture);
            }
        }

        public static string EditLayoutBrokenImage
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(534), resourceCulture);
            }
        }

        /// <summary>
        /// This tooltip text carries no reason for the refusal. The getter returns the same text in
        /// every case.
        /// </summary>
        public static string EditLayoutCannotChangeCellTooltip
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(556), resourceCulture);
            }
        }

        /// <summary>
        /// The change-to tooltips for barcode, disabled, image, text and variable sequence cells
        /// each read their own entry.
        /// </summary>
        public static string EditLayoutChangeToBarcodeCellTooltip
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(590), resourceCulture);
            }
        }

        public static string EditLayoutChangeToDisabledCellTooltip
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(627), resourceCulture);
            }
        }

        public static string EditLayoutChangeToImageCellTooltip
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(665), resourceCulture);
            }
        }

        public static string EditLayoutChangeToTextCellTooltip
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(700), resourceCulture);
            }
        }

        /// <summary>
        /// This tooltip and EditVariableSequence in the name-keyed group read different entries.
        /// </summary>
        public static string EditLayoutChangeToVariableSequenceCellTooltip
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(734), resourceCulture);
            }
        }

        /// <summary>
        /// The margin captions here and RibbonMarginLeftRight further down are separate entries.
        /// </summary>
        public static string EditLayoutDialogMarginLeftRight
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(268), resourceCulture);
            }
        }

        public static string EditLayoutDialogMarginTopBottom
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(300), resourceCulture);
            }
        }

        /// <summary>
        /// This reads a different entry from RibbonMarkerLength and from LengthHeading.
        /// </summary>
        public static string EditLayoutDialogMarkerLength
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(332), resourceCulture);
            }
        }

        public static string EditLayoutDialogTitle
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(361), resourceCulture);
            }
        }

        public static string EditLayoutFront
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(383), resourceCulture);
            }
        }

        /// <summary>
        /// The corrupted-image content and title are two entries, so a message box built from them
        /// needs both lookups.
        /// </summary>
        public static string EditLayoutImageCorruptedContent
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(399), resourceCulture);
            }
        }

        public static string EditLayoutImageCorruptedTitle
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(431), resourceCulture);
            }
        }

        /// <summary>
        /// The too-big content and title follow the same content and title split as the
        /// corrupted-image pair.
        /// </summary>
        public static string EditLayoutImageTooBigContent
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(461), resourceCulture);
            }
        }

        public static string EditLayoutImageTooBigTitle
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(490), resourceCulture);
            }
        }

        /// <summary>
        /// The merge, split, remove column and remove row tooltips are separate entries under
        /// separate numbers.
        /// </summary>
        public static string EditLayoutMergeTooltip
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(5), resourceCulture);
            }
        }

        public static string EditLayoutRemoveColumnTooltip
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(28), resourceCulture);
            }
        }

        public static string EditLayoutRemoveRowTooltip
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(58), resourceCulture);
            }
        }

        public static string EditLayoutSplitTooltip
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(85), resourceCulture);
            }
        }

        /// <summary>
        /// This designer caption and EditVariableSequence in the name-keyed group read different
        /// entries.
        /// </summary>
        public static string EditVariableSequenceDesigner
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(108), resourceCulture);
            }
        }

        public static string EditVariableSequenceDialogTitle
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(137), resourceCulture);
            }
        }

        /// <summary>
        /// This heading and ToolboxHeading are read the same way but hold separate texts.
        /// </summary>
        public static string ExpressionEditorHeading
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(169), resourceCulture);
            }
        }

        /// <summary>
        /// The filter text is returned exactly as stored. This getter does not split or check it.
        /// </summary>
        public static string ImageFileFilter
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(193), resourceCulture);
            }
        }

        public static string ImageHeightTooBigErrorTypeName
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(209), resourceCulture);
            }
        }

        public static string ImageWidthTooBigErrorTypeName
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(240), resourceCulture);
            }
        }

        /// <summary>
        /// Returned unformatted. Any placeholders in the stored text are left in place, because the
        /// getter supplies no arguments.
        /// </summary>
        public static string MinHorizontalMarginWarningTypeDescriptionFormat
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3854), resourceCulture);
            }
        }

        /// <summary>
        /// Like the horizontal variant, this comes back as a raw format text with no values filled
        /// in.
        /// </summary>
        public static string MinVerticalMarginWarningTypeDescriptionFormat
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3902), resourceCulture);
            }
        }

        /// <summary>
        /// This warning type name and the two margin description formats above are three separate
        /// entries.
        /// </summary>
        public static string PpqMinMarginWarningTypeName
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3948), resourceCulture);
            }
        }

        /// <summary>
        /// This button caption is read on each access. A control that copies it once keeps the old
        /// language after Culture changes.
        /// </summary>
        public static string PrintTestMarkerButtonLabel
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3976), resourceCulture);
            }
        }

        public static string RecycleBinDescription
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(4003), resourceCulture);
            }
        }

        /// <summary>
        /// The ribbon strings from here on are separate entries from the edit-layout strings above,
        /// even where the wording of the names matches.
        /// </summary>
        public static string RibbonAddColumnTooltip
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(4025), resourceCulture);
            }
        }

        public static string RibbonAddRowTooltip
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(4048), resourceCulture);
            }
        }

        /// <summary>
        /// The horizontal alignment button captions here are separate from
        /// RibbonAlignmentLeftToolTip, RibbonAlignmentCenterToolTip and RibbonAlignmentRightToolTip
        /// in the name-keyed group.
        /// </summary>
        public static string RibbonAlignCenterButton
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(4068), resourceCulture);
            }
        }

        public static string RibbonAlignLeftButton
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(4092), resourceCulture);
            }
        }

        public static string RibbonAlignmentGroupName
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3602), resourceCulture);
            }
        }

        public static string RibbonAlignRightButton
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3627), resourceCulture);
            }
        }

        /// <summary>
        /// This reads a different entry from RibbonBoldButton. RibbonItalic and RibbonUnderline
        /// likewise differ from their Button counterparts.
        /// </summary>
        public static string RibbonBold
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3650), resourceCulture);
            }
        }

        /// <summary>
        /// This group name and RibbonCutLabel are separate entries.
        /// </summary>
        public static string RibbonCutGroupName
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3661), resourceCulture);
            }
        }

        public static string RibbonCutLabel
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3680), resourceCulture);
            }
        }

        /// <summary>
        /// The five cut option captions each have their own number, and this class does not tie
        /// them to any enum or list order.
        /// </summary>
        public static string RibbonCutOptionCut
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3695), resourceCulture);
            }
        }

        public static string RibbonCutOptionDashedLine
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3714), resourceCulture);
            }
        }

        public static string RibbonCutOptionNone
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3740), resourceCulture);
            }
        }

        public static string RibbonCutOptionPerforate
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3760), resourceCulture);
            }
        }

        public static string RibbonCutOptionSolidLine
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3785), resourceCulture);
            }
        }

        public static string RibbonEditLayoutButton
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3810), resourceCulture);
            }
        }

        /// <summary>
        /// This group name and RibbonFontGroupIcon read different entries, through different
        /// lookups.
        /// </summary>
        public static string RibbonFontGroupName
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3833), resourceCulture);
            }
        }

        /// <summary>
        /// The three font width captions are independent entries. None is computed from another.
        /// </summary>
        public static string RibbonFontWidthNarrow
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3341), resourceCulture);
            }
        }

        public static string RibbonFontWidthSemiNarrow
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3363), resourceCulture);
            }
        }

        public static string RibbonFontWidthStandard
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3389), resourceCulture);
            }
        }

        /// <summary>
        /// The frame captions for bottom, left, right, top, disable-all and enable-all are each
        /// read separately.
        /// </summary>
        public static string RibbonFrameBottom
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3413), resourceCulture);
            }
        }

        public static string RibbonFrameDisableAll
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3431), resourceCulture);
            }
        }

        public static string RibbonFrameEnableAll
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3453), resourceCulture);
            }
        }

        public static string RibbonFrameGroupName
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3474), resourceCulture);
            }
        }

        public static string RibbonFrameLeft
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3495), resourceCulture);
            }
        }

        public static string RibbonFrameRight
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3511), resourceCulture);
            }
        }

        public static string RibbonFrameTop
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3528), resourceCulture);
            }
        }

        public static string RibbonItalic
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3543), resourceCulture);
            }
        }

        /// <summary>
        /// The auto and fixed marker length captions are separate entries with unrelated numbers.
        /// </summary>
        public static string RibbonLabelMarkerLengthAuto
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3556), resourceCulture);
            }
        }

        public static string RibbonLabelMarkerLengthFixed
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3072), resourceCulture);
            }
        }

        /// <summary>
        /// This caption and RibbonMarginLeftRightAll are separate entries, as are the top and
        /// bottom pair below.
        /// </summary>
        public static string RibbonMarginLeftRight
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3101), resourceCulture);
            }
        }

        public static string RibbonMarginLeftRightAll
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3123), resourceCulture);
            }
        }

        public static string RibbonMarginTopBottom
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3148), resourceCulture);
            }
        }

        public static string RibbonMarginTopBottomAll
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3170), resourceCulture);
            }
        }

        /// <summary>
        /// This group caption and RibbonMarkerLengthGroupLabel are separate entries.
        /// </summary>
        public static string RibbonMarkerDimensionsGroup
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3195), resourceCulture);
            }
        }

        public static string RibbonMarkerLength
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3223), resourceCulture);
            }
        }

        public static string RibbonMarkerLengthGroupLabel
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3242), resourceCulture);
            }
        }

        /// <summary>
        /// The four orientation button captions are separate from the four orientation tooltips in
        /// the name-keyed group.
        /// </summary>
        public static string RibbonOrientationHorizontalButton
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3271), resourceCulture);
            }
        }

        public static string RibbonOrientationHorizontalMirroredButton
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3305), resourceCulture);
            }
        }

        public static string RibbonOrientationVerticalButton
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(2835), resourceCulture);
            }
        }

        public static string RibbonOrientationVerticalMirroredButton
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(2867), resourceCulture);
            }
        }

        /// <summary>
        /// This group name is read on each access, like every other caption in this class.
        /// </summary>
        public static string RibbonSetSettingsGroupName
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(2907), resourceCulture);
            }
        }

        /// <summary>
        /// This reads a different entry from RibbonSubscriptButton, and RibbonSuperscript likewise
        /// differs from RibbonSuperscriptButton.
        /// </summary>
        public static string RibbonSubscript
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(2934), resourceCulture);
            }
        }

        public static string RibbonSuperscript
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(2950), resourceCulture);
            }
        }

        public static string RibbonUnderline
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(2968), resourceCulture);
            }
        }

        /// <summary>
        /// The vertical alignment button captions are separate from the RibbonVAlign tooltips in
        /// the name-keyed group.
        /// </summary>
        public static string RibbonVAlignBottomButton
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(2984), resourceCulture);
            }
        }

        public static string RibbonVAlignCenterButton
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3009), resourceCulture);
            }
        }

        public static string RibbonVAlignTopButton
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3034), resourceCulture);
            }
        }

        /// <summary>
        /// The description and name of this error type are separate entries with unrelated numbers.
        /// </summary>
        public static string SuperscriptOrSubscriptInMultilineTextNotSupportedErrorTypeDescription
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(3056), resourceCulture);
            }
        }

        public static string SuperscriptOrSubscriptInMultilineTextNotSupportedErrorTypeName
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(2614), resourceCulture);
            }
        }

        /// <summary>
        /// This symbol error description and its name below are read independently of each other.
        /// </summary>
        public static string SymbolInMultilineTextNotSupportedErrorTypeDescription
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(2677), resourceCulture);
            }
        }

        public static string SymbolInMultilineTextNotSupportedErrorTypeName
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(2731), resourceCulture);
            }
        }

        /// <summary>
        /// This description and SymbolUnderlineNotSupportedErrorTypeName are separate entries.
        /// </summary>
        public static string SymbolUnderlineNotSupportedErrorTypeDescription
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(2778), resourceCulture);
            }
        }

        public static string SymbolUnderlineNotSupportedErrorTypeName
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(2314), resourceCulture);
            }
        }

        /// <summary>
        /// This heading is separate from ExpressionEditorHeading.
        /// </summary>
        public static string ToolboxHeading
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(2355), resourceCulture);
            }
        }

        /// <summary>
        /// This name and ValidationMessageUnsupportedBarcodeCharacterErrorTypeDescription are a
        /// name and description pair stored as two entries.
        /// </summary>
        public static string UnsupportedBarcodeCharacterErrorTypeName
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(2370), resourceCulture);
            }
        }

        /// <summary>
        /// The validation messages from here on come back as stored. The getters insert no sizes,
        /// counts or characters.
        /// </summary>
        public static string ValidationMessageBarcodeHeightTooBigErrorTypeDescription
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(2411), resourceCulture);
            }
        }

        public static string ValidationMessageBarcodeWidthTooBigErrorTypeDescription
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(2468), resourceCulture);
            }
        }

        /// <summary>
        /// This getter returns the description text only and does not decide whether anything is
        /// deprecated.
        /// </summary>
        public static string ValidationMessageDeprecatedBarcodeErrorTypeDescription
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(2524), resourceCulture);
            }
        }

        public static string ValidationMessageImageHeightTooBigErrorTypeDescription
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(2067), resourceCulture);
            }
        }

        public static string ValidationMessageImageWidthTooBigErrorTypeDescription
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(2122), resourceCulture);
            }
        }

        /// <summary>
        /// This checksum message is looked up the same way as its neighbours. No checksum is
        /// computed here.
        /// </summary>
        public static string ValidationMessageInvalidBarcodeChecksumErrorTypeDescription
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(2176), resourceCulture);
            }
        }

        /// <summary>
        /// The height overflow and width overflow messages are separate entries.
        /// </summary>
        public static string ValidationMessageTextHeightOverflow
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(2236), resourceCulture);
            }
        }

        public static string ValidationMessageTextTooLongToBeCorrectlyEncoded
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(2272), resourceCulture);
            }
        }

        public static string ValidationMessageTextWidthOverflow
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(14097), resourceCulture);
            }
        }

        /// <summary>
        /// This getter and the one below differ in their number and in the text they return. Only
        /// the number links each to its entry.
        /// </summary>
        public static string ValidationMessageUnsupportedApplicationIdentifierLengthContentErrorTypeDescription
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(14132), resourceCulture);
            }
        }

        public static string ValidationMessageUnsupportedApplicationIdentifierLengthErrorTypeDescription
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(14215), resourceCulture);
            }
        }

        /// <summary>
        /// The character count and character descriptions are separate entries, read independently.
        /// </summary>
        public static string ValidationMessageUnsupportedBarcodeCharacterCountErrorTypeDescription
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(14291), resourceCulture);
            }
        }

        public static string ValidationMessageUnsupportedBarcodeCharacterErrorTypeDescription
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(13849), resourceCulture);
            }
        }

        /// <summary>
        /// This message text does not depend on which row is missing a value. It is the same for
        /// every caller under one culture.
        /// </summary>
        public static string ValidationMissingTextRowValue
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(13914), resourceCulture);
            }
        }

        /// <summary>
        /// Like every property in this group, this returns null instead of throwing when its key is
        /// absent from otherwise loadable resources.
        /// </summary>
        public static string VariableDataSourceItem
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(13944), resourceCulture);
            }
        }

        /// <summary>
        /// The variable sequence part titles for day, field, marker count, marker number, marker
        /// set name, month, project name, text, time, week of year and year each read their own
        /// entry.
        /// </summary>
        public static string VariableSequencePartDayTitle
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(13967), resourceCulture);
            }
        }

        public static string VariableSequencePartFieldTitle
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(13996), resourceCulture);
            }
        }

        public static string VariableSequencePartMarkerCountTitle
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(14027), resourceCulture);
            }
        }

        public static string VariableSequencePartMarkerNumberTitle
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(14064), resourceCulture);
            }
        }

        public static string VariableSequencePartMarkerSetNameTitle
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(13590), resourceCulture);
            }
        }

        public static string VariableSequencePartMonthTitle
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(13629), resourceCulture);
            }
        }

        public static string VariableSequencePartProjectNameTitle
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(13660), resourceCulture);
            }
        }

        /// <summary>
        /// The reference-field and text-field empty errors are separate entries.
        /// </summary>
        public static string VariableSequencePartReferenceFieldEmptyError
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(13697), resourceCulture);
            }
        }

        public static string VariableSequencePartTextFieldEmptyError
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(13742), resourceCulture);
            }
        }

        public static string VariableSequencePartTextTitle
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(13782), resourceCulture);
            }
        }

        public static string VariableSequencePartTimeTitle
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(13812), resourceCulture);
            }
        }

        public static string VariableSequencePartWeekOfYearTitle
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(13330), resourceCulture);
            }
        }

        public static string VariableSequencePartYearTitle
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(13366), resourceCulture);
            }
        }

        /// <summary>
        /// The popup text and popup title are two entries, so both need translating for a culture
        /// to show fully.
        /// </summary>
        public static string VariableSequencePopupText
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(13396), resourceCulture);
            }
        }

        public static string VariableSequencePopupTitle
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(13422), resourceCulture);
            }
        }

        /// <summary>
        /// WrongLineFormat, WrongTemplate and WrongValueFormat each have their own number. None of
        /// them takes arguments in this getter.
        /// </summary>
        public static string WrongLineFormat
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(13449), resourceCulture);
            }
        }

        public static string WrongTemplate
        {
            get
            {
                return ResourceManager.GetString(gd.bxf(13465), resourceCulture);
            }
        }

        public static string WrongValueFormat
        {
            get
            {
                // This is the last getter keyed through gd.bxf. The getters after it take their
                // key from nameof instead.
                return ResourceManager.GetString(gd.bxf(13479), resourceCulture);
            }
        }

        /// <summary>
        /// Reads the keys below from the same Properties/Resources.resx as the hidden keys above.
        /// </summary>
        private static global::System.Resources.ResourceManager KeyedResourceManager => ResourceManager;

        /// <summary>
        /// The keys below are not among the hidden keys above; each is read under its own property
        /// name, as the resource designer does.
        /// </summary>
        public static string CountHeading
        {
            get
            {
                // nameof fixes the key to the identifier at compile time. Renaming this property
                // with a refactoring tool also renames the key it looks up, so the resx entry must
                // be renamed with it or the getter returns null.
                return KeyedResourceManager.GetString(nameof(CountHeading), resourceCulture);
            }
        }

        public static string CutOptionSettingsHeading
        {
            get
            {
                // Key matching is case-sensitive by default, so an entry whose name differs from
                // CutOptionSettingsHeading only in letter case does not match.
                return KeyedResourceManager.GetString(nameof(CutOptionSettingsHeading), resourceCulture);
            }
        }

        public static string EditVariableSequence
        {
            get
            {
                // This key is unrelated to EditVariableSequenceDesigner and
                // EditVariableSequenceDialogTitle above, which are found by number.
                return KeyedResourceManager.GetString(nameof(EditVariableSequence), resourceCulture);
            }
        }

        public static string FontFamilySettingsHeading
        {
            get
            {
                // Like the other name-keyed headings, this is read under the current
                // resourceCulture, with the usual fallback to less specific cultures.
                return KeyedResourceManager.GetString(nameof(FontFamilySettingsHeading), resourceCulture);
            }
        }

        public static string FontSizeSettingsHeading
        {
            get
            {
                return KeyedResourceManager.GetString(nameof(FontSizeSettingsHeading), resourceCulture);
            }
        }

        public static string ImgAddColumn16
        {
            get
            {
                // Read with GetString, so the entry under this name must hold a string. If it
                // holds another type, GetString throws InvalidOperationException instead of
                // returning the value.
                return KeyedResourceManager.GetString(nameof(ImgAddColumn16), resourceCulture);
            }
        }

        public static string ImgAddRow16
        {
            get
            {
                return KeyedResourceManager.GetString(nameof(ImgAddRow16), resourceCulture);
            }
        }

        public static string ImgAutoFixedLength16
        {
            get
            {
                // The same string-only rule applies here. Changing this entry to a non-string
                // resource would make every get throw.
                return KeyedResourceManager.GetString(nameof(ImgAutoFixedLength16), resourceCulture);
            }
        }

        public static string ImgAutoSize16
        {
            get
            {
                return KeyedResourceManager.GetString(nameof(ImgAutoSize16), resourceCulture);
            }
        }

        public static string ImgFrameBottomRow
        {
            get
            {
                // The four frame entries are each looked up by their exact identifier.
                return KeyedResourceManager.GetString(nameof(ImgFrameBottomRow), resourceCulture);
            }
        }

        public static string ImgFrameFlatLeft
        {
            get
            {
                return KeyedResourceManager.GetString(nameof(ImgFrameFlatLeft), resourceCulture);
            }
        }

        public static string ImgFrameFlatRight
        {
            get
            {
                return KeyedResourceManager.GetString(nameof(ImgFrameFlatRight), resourceCulture);
            }
        }

        public static string ImgFrameTopRow
        {
            get
            {
                return KeyedResourceManager.GetString(nameof(ImgFrameTopRow), resourceCulture);
            }
        }

        public static string ImgLayoutButton32
        {
            get
            {
                // This key and the other Img keys can be looked up under any culture, and a
                // culture without the entry falls back to the neutral text.
                return KeyedResourceManager.GetString(nameof(ImgLayoutButton32), resourceCulture);
            }
        }

        public static string ImgLineThickness16
        {
            get
            {
                return KeyedResourceManager.GetString(nameof(ImgLineThickness16), resourceCulture);
            }
        }

        public static string ImgLineThicknessOff16
        {
            get
            {
                return KeyedResourceManager.GetString(nameof(ImgLineThicknessOff16), resourceCulture);
            }
        }

        public static string ImgMarginSides
        {
            get
            {
                // The key is the identifier exactly as written, so a resx entry under any other
                // spelling is not found.
                return KeyedResourceManager.GetString(nameof(ImgMarginSides), resourceCulture);
            }
        }

        public static string ImgMarkerDelimitation
        {
            get
            {
                return KeyedResourceManager.GetString(nameof(ImgMarkerDelimitation), resourceCulture);
            }
        }

        public static string ImgMarkerLength16
        {
            get
            {
                return KeyedResourceManager.GetString(nameof(ImgMarkerLength16), resourceCulture);
            }
        }

        public static string ImgTopBottom
        {
            get
            {
                return KeyedResourceManager.GetString(nameof(ImgTopBottom), resourceCulture);
            }
        }

        public static string ItalicSettingsHeading
        {
            get
            {
                // This heading is separate from DataImportItalicSettingsLabel and RibbonItalic.
                return KeyedResourceManager.GetString(nameof(ItalicSettingsHeading), resourceCulture);
            }
        }

        public static string LengthHeading
        {
            get
            {
                // This key is distinct from RibbonMarkerLength and EditLayoutDialogMarkerLength.
                return KeyedResourceManager.GetString(nameof(LengthHeading), resourceCulture);
            }
        }

        public static string MarkerLayoutServiceBase_MergeArea
        {
            get
            {
                // The underscores are part of the key, because nameof yields the identifier
                // exactly, so the resx entry has to carry the same underscores.
                return KeyedResourceManager.GetString(nameof(MarkerLayoutServiceBase_MergeArea), resourceCulture);
            }
        }

        public static string MarkerLayoutServiceBase_MergeArea_colIndex_argument
        {
            get
            {
                // This key and the rowIndex key below differ only in one segment, and each must
                // match its entry name exactly.
                return KeyedResourceManager.GetString(nameof(MarkerLayoutServiceBase_MergeArea_colIndex_argument), resourceCulture);
            }
        }

        public static string MarkerLayoutServiceBase_MergeArea_rowIndex_argument
        {
            get
            {
                return KeyedResourceManager.GetString(nameof(MarkerLayoutServiceBase_MergeArea_rowIndex_argument), resourceCulture);
            }
        }

        public static string MarkerLayoutServiceBase_ThrowIfIndexOutOfRange
        {
            get
            {
                // This and the _index_argument key below are separate entries, looked up
                // independently.
                return KeyedResourceManager.GetString(nameof(MarkerLayoutServiceBase_ThrowIfIndexOutOfRange), resourceCulture);
            }
        }

        public static string MarkerLayoutServiceBase_ThrowIfIndexOutOfRange_index_argument
        {
            get
            {
                return KeyedResourceManager.GetString(nameof(MarkerLayoutServiceBase_ThrowIfIndexOutOfRange_index_argument), resourceCulture);
            }
        }

        public static string OrientationHeading
        {
            get
            {
                // This heading is separate from DataImportOrientation, which is found by number.
                return KeyedResourceManager.GetString(nameof(OrientationHeading), resourceCulture);
            }
        }

        public static string RibbonAlignmentCenterToolTip
        {
            get
            {
                // The three horizontal alignment tooltips are found by name. The matching button
                // captions above are found by number.
                return KeyedResourceManager.GetString(nameof(RibbonAlignmentCenterToolTip), resourceCulture);
            }
        }

        public static string RibbonAlignmentG
        {
            get
            {
                // The key is RibbonAlignmentG exactly as written. An entry with a longer name such
                // as RibbonAlignmentGroupName is not matched by it.
                return KeyedResourceManager.GetString(nameof(RibbonAlignmentG), resourceCulture);
            }
        }

        public static string RibbonAlignmentGroupIcon
        {
            get
            {
                // Read through GetString like the Img keys, so this entry must be a string for the
                // getter to return it.
                return KeyedResourceManager.GetString(nameof(RibbonAlignmentGroupIcon), resourceCulture);
            }
        }

        public static string RibbonAlignmentLeftToolTip
        {
            get
            {
                return KeyedResourceManager.GetString(nameof(RibbonAlignmentLeftToolTip), resourceCulture);
            }
        }

        public static string RibbonAlignmentRightToolTip
        {
            get
            {
                return KeyedResourceManager.GetString(nameof(RibbonAlignmentRightToolTip), resourceCulture);
            }
        }

        public static string RibbonBoldButton
        {
            get
            {
                // This key and RibbonBold above read different entries through different lookups.
                return KeyedResourceManager.GetString(nameof(RibbonBoldButton), resourceCulture);
            }
        }

        public static string RibbonFontFamilyLabelIcon
        {
            get
            {
                return KeyedResourceManager.GetString(nameof(RibbonFontFamilyLabelIcon), resourceCulture);
            }
        }

        public static string RibbonFontGroupIcon
        {
            get
            {
                return KeyedResourceManager.GetString(nameof(RibbonFontGroupIcon), resourceCulture);
            }
        }

        public static string RibbonFontSizeDefault
        {
            get
            {
                // Comes back as text. Nothing here parses or validates it.
                return KeyedResourceManager.GetString(nameof(RibbonFontSizeDefault), resourceCulture);
            }
        }

        public static string RibbonFontSizeItemTemplate
        {
            get
            {
                // Returned unfilled. Any placeholders in the stored text are left for the caller,
                // since the getter supplies no arguments.
                return KeyedResourceManager.GetString(nameof(RibbonFontSizeItemTemplate), resourceCulture);
            }
        }

        public static string RibbonFontSizeLabel
        {
            get
            {
                return KeyedResourceManager.GetString(nameof(RibbonFontSizeLabel), resourceCulture);
            }
        }

        public static string RibbonFontWidthLabelIcon
        {
            get
            {
                return KeyedResourceManager.GetString(nameof(RibbonFontWidthLabelIcon), resourceCulture);
            }
        }

        public static string RibbonItalicButton
        {
            get
            {
                return KeyedResourceManager.GetString(nameof(RibbonItalicButton), resourceCulture);
            }
        }

        public static string RibbonOrientationHorizontalMirroredToolTip
        {
            get
            {
                // The four orientation tooltips here are each found by their own identifier.
                return KeyedResourceManager.GetString(nameof(RibbonOrientationHorizontalMirroredToolTip), resourceCulture);
            }
        }

        public static string RibbonOrientationHorizontalToolTip
        {
            get
            {
                return KeyedResourceManager.GetString(nameof(RibbonOrientationHorizontalToolTip), resourceCulture);
            }
        }

        public static string RibbonOrientationVerticalMirroredToolTip
        {
            get
            {
                return KeyedResourceManager.GetString(nameof(RibbonOrientationVerticalMirroredToolTip), resourceCulture);
            }
        }

        public static string RibbonOrientationVerticalToolTip
        {
            get
            {
                return KeyedResourceManager.GetString(nameof(RibbonOrientationVerticalToolTip), resourceCulture);
            }
        }

        public static string RibbonSubscriptButton
        {
            get
            {
                // This and RibbonSuperscriptButton below are separate name-keyed entries.
                return KeyedResourceManager.GetString(nameof(RibbonSubscriptButton), resourceCulture);
            }
        }

        public static string RibbonSuperscriptButton
        {
            get
            {
                return KeyedResourceManager.GetString(nameof(RibbonSuperscriptButton), resourceCulture);
            }
        }

        public static string RibbonUnderlineButton
        {
            get
            {
                return KeyedResourceManager.GetString(nameof(RibbonUnderlineButton), resourceCulture);
            }
        }

        public static string RibbonUnitMM
        {
            get
            {
                // This key and UnitMM further down are separate entries, so each must exist in the
                // resx for its getter to return text.
                return KeyedResourceManager.GetString(nameof(RibbonUnitMM), resourceCulture);
            }
        }

        public static string RibbonVAlignBottomToolTip
        {
            get
            {
                // The three vertical alignment tooltips are found by name, while the matching
                // button captions above are found by number.
                return KeyedResourceManager.GetString(nameof(RibbonVAlignBottomToolTip), resourceCulture);
            }
        }

        public static string RibbonVAlignCenterToolTip
        {
            get
            {
                return KeyedResourceManager.GetString(nameof(RibbonVAlignCenterToolTip), resourceCulture);
            }
        }

        public static string RibbonVAlignTopToolTip
        {
            get
            {
                return KeyedResourceManager.GetString(nameof(RibbonVAlignTopToolTip), resourceCulture);
            }
        }

        public static string TopContainerToolTipTitle
        {
            get
            {
                // This key is unrelated to the tooltip keys above apart from sharing the same
                // manager and culture.
                return KeyedResourceManager.GetString(nameof(TopContainerToolTipTitle), resourceCulture);
            }
        }

        public static string UnderlineSettingsHeading
        {
            get
            {
                return KeyedResourceManager.GetString(nameof(UnderlineSettingsHeading), resourceCulture);
            }
        }

        public static string UnitMM
        {
            get
            {
                return KeyedResourceManager.GetString(nameof(UnitMM), resourceCulture);
            }
        }

        public static string VerticalAlignmentComboBoxHeaderText
        {
            get
            {
                // As with every getter in this group, a missing entry shows up as null when the
                // property is read, not as a build error, because nameof only checks that the
                // property exists.
                return KeyedResourceManager.GetString(nameof(VerticalAlignmentComboBoxHeaderText), resourceCulture);
            }
        }
    }
}
