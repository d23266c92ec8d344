/*
 * Holds the decoded lens replies, one value-type record per reply kind, all gathered as public
 * fields of a single LensData struct. Every record carries the reply text in CompleteCommand and a
 * CompatibleWithCooke flag. Richer records add readings as strings, and some also as ints, int
 * arrays, floats and byte arrays. No member parses or checks anything, so whatever fills a record
 * decides which forms are set and keeps them consistent. Copying LensData copies every record, but
 * the arrays inside stay shared references.
 */
namespace BeltaTix
{
    /// <summary>
    /// Public fields, not properties, let callers assign nested members in place, e.g.
    /// data.NDataset.SerialNumber = "x", which would not compile through a property that returns a
    /// struct copy. A default LensData has every string and array null, every int 0 and every flag
    /// false.
    /// </summary>
    public struct LensData
    {
        public LensIdentity NDataset;
        public LensStatus DDataset;
        public LensStatusExtended CDataset;
        public SimpleResponse HDataset;
        /// <summary>
        /// KdDataset and KcDataset share one record type, as do ZdDataset and ZcDataset, and
        /// Zd1Dataset and Zc1Dataset; within each pair only the field chosen tells the two apart.
        /// </summary>
        public RawLensStatus KdDataset;
        public RawLensStatus KcDataset;
        public ShadingDistortionData ZdDataset;
        public ShadingDistortionData ZcDataset;
        public FocalShadingDistortionData Zd1Dataset;
        public FocalShadingDistortionData Zc1Dataset;
        public LensTypeName K4Dataset;
        public ManufacturerName K3Dataset;
        public Temperature PDataset;
        public FirmwareVersion2 BDataset;
        public DisplaySettings OSDataset;
        public SerialSettings OTDataset;
        public AckResponse UfDataset;
        public LensInfoShort FDataset;
        public StatusAck UXDataset;
        public ReadAck XDataset;
        public WriteAck YDataset;
        public CircleOfConfusionInfo VDataset;
        public CircleOfConfusionState WDataset;
        public ResetAck OXDataset;
        public ToggleAck OYDataset;
        public QueryAck KaDataset;
        public SetAck KbnDataset;
        public CircleOfConfusionDetail WnnDataset;
        public ClearAck GDataset;
        public ConfirmAck OCDataset;
        public NotifyAck ODDataset;
        public PingAck OHDataset;

        /// <summary>
        /// Every value here, including focal lengths and transmission factor, is kept as text, so
        /// numeric use needs parsing by the caller.
        /// </summary>
        public struct LensIdentity
        {
            public string CompleteCommand { get; set; }
            public string SerialNumber { get; set; }
            public string OwnerData { get; set; }
            public string LensType { get; set; }
            public string FocalLengthMin { get; set; }
            public string FocalLengthMax { get; set; }
            public string StartUpUnits { get; set; }
            public string TransmissionFactor { get; set; }
            public string FirmwareVersion { get; set; }
            /// <summary>
            /// This bool recurs in every record; it defaults to false and nothing in these types
            /// sets it.
            /// </summary>
            public bool CompatibleWithCooke { get; set; }
        }

        /// <summary>
        /// LensStatus and LensStatusExtended declare identical members, but as distinct struct
        /// types neither can be assigned to the other; converting means copying each property.
        /// </summary>
        public struct LensStatus
        {
            public string CompleteCommand { get; set; }
            public string ActualFocusDistance { get; set; }
            public string ActualApertureSetting { get; set; }
            public string ActualApertureSettingConventional { get; set; }
            public string Zoom { get; set; }
            public string HyperfocalSetting { get; set; }
            public string NearFocusDistance { get; set; }
            public string FarFocusDistance { get; set; }
            public string HorizontalFieldOfView { get; set; }
            public string EntrancePupilPosition { get; set; }
            public string NormalizedZoomSetting { get; set; }
            public string LensSerialNumber { get; set; }
            public bool CompatibleWithCooke { get; set; }
        }
        public struct LensStatusExtended
        {
            public string CompleteCommand { get; set; }
            public string ActualFocusDistance { get; set; }
            public string ActualApertureSetting { get; set; }
            public string ActualApertureSettingConventional { get; set; }
            public string Zoom { get; set; }
            public string HyperfocalSetting { get; set; }
            public string NearFocusDistance { get; set; }
            public string FarFocusDistance { get; set; }
            public string HorizontalFieldOfView { get; set; }
            public string EntrancePupilPosition { get; set; }
            public string NormalizedZoomSetting { get; set; }
            public string LensSerialNumber { get; set; }
            public bool CompatibleWithCooke { get; set; }
        }
        public struct SimpleResponse
        {
            public string CompleteCommand { get; set; }
            public bool CompatibleWithCooke { get; set; }
        }
        /// <summary>
        /// Most readings appear three times: an s-prefixed string, an i-prefixed int and a
        /// b-prefixed byte array. They are independent auto-properties, so setting one leaves the
        /// others unchanged, and a reader must know which form the producer filled.
        /// </summary>
        public struct RawLensStatus
        {
            public string CompleteCommand { get; set; }
            public string sFocusDistance { get; set; }
            public int iFocusDistance { get; set; }
            /// <summary>
            /// Arrays stay references inside a struct, so after copying a RawLensStatus or the
            /// whole LensData both copies point at the same byte array, and a change to an element
            /// through one is seen through the other.
            /// </summary>
            public byte[] bFocusDistance { get; set; }
            public string sApertureValue { get; set; }
            public int iApertureValue { get; set; }
            public byte[] bApertureValue { get; set; }
            /// <summary>
            /// The T-stop has string, int and byte forms for its integer part, plus
            /// iApertureTStopIntegerFraction with no string or byte counterpart; how the two ints
            /// combine is left to the code that fills them.
            /// </summary>
            public string sApertureTStopInteger { get; set; }
            public int iApertureTStopInteger { get; set; }
            public byte[] bApertureTStopInteger { get; set; }
            public int iApertureTStopIntegerFraction { get; set; }
            public string sZoom { get; set; }
            public int iZoom { get; set; }
            public byte[] bZoom { get; set; }
            public string sHyperfocalDistance { get; set; }
            public int iHyperfocalDistance { get; set; }
            public byte[] bHyperfocalDistance { get; set; }
            public string sNearFocusDistance { get; set; }
            public int iNearFocusDistance { get; set; }
            public byte[] bNearFocusDistance { get; set; }
            public string sFarFocusDistance { get; set; }
            public int iFarFocusDistance { get; set; }
            public byte[] bFarFocusDistance { get; set; }
            public string sHorizontalFieldOfView { get; set; }
            public int iHorizontalFieldOfView { get; set; }
            public byte[] bHorizontalFieldOfView { get; set; }
            public string sEntrancePupilPosition { get; set; }
            public int iEntrancePupilPosition { get; set; }
            public byte[] bEntrancePupilPosition { get; set; }
            public string sNormalizedZoomValue { get; set; }
            public int iNormalizedZoomValue { get; set; }
            public byte[] bNormalizedZoomValue { get; set; }
            /// <summary>
            /// The serial number is kept only as ASCII text, with no int or byte form.
            /// </summary>
            public string sLensSerialNumberASCII { get; set; }
            public bool CompatibleWithCooke { get; set; }
        }
        /// <summary>
        /// Unlike RawLensStatus, this record holds whole curves: shading and distortion each as
        /// text, an int array and a byte array.
        /// </summary>
        public struct ShadingDistortionData
        {
            public string CompleteCommand { get; set; }
            public string sFocusDistance { get; set; }
            public int iFocusDistance { get; set; }
            public byte[] bFocusDistance { get; set; }
            public string sApertureTStopInteger { get; set; }
            public int iApertureTStopInteger { get; set; }
            public byte[] bApertureTStopInteger { get; set; }
            public int iApertureTStopIntegerFraction { get; set; }
            public string sHorizontalFieldOfView { get; set; }
            public int iHorizontalFieldOfView { get; set; }
            public byte[] bHorizontalFieldOfView { get; set; }
            public string sEntrancePupilPosition { get; set; }
            public int iEntrancePupilPosition { get; set; }
            public byte[] bEntrancePupilPosition { get; set; }
            public string sShadingData { get; set; }
            /// <summary>
            /// Defaults to null rather than an empty array, so iterating an unfilled record throws
            /// NullReferenceException.
            /// </summary>
            public int[] iShadingData { get; set; }
            public byte[] bShadingData { get; set; }
            public string sDistortionData { get; set; }
            public int[] iDistortionData { get; set; }
            public byte[] bDistortionData { get; set; }
            public bool CompatibleWithCooke { get; set; }
        }
        /// <summary>
        /// Adds focal length, hyperfocal, near and far focus and image heights to the shading and
        /// distortion shape. Nothing here ties the length of the image-height arrays to the shading
        /// or distortion arrays, so pairing them by index assumes the producer kept them equal.
        /// </summary>
        public struct FocalShadingDistortionData
        {
            public string CompleteCommand { get; set; }
            public string sFocalLength { get; set; }
            /// <summary>
            /// Focal length is stored as text, an integer part, a separate fraction int, a float
            /// and bytes; none is derived from another here.
            /// </summary>
            public int iFocalLength { get; set; }
            public int iFocalLengthFraction { get; set; }
            public float fFocalLength { get; set; }
            public byte[] bFocalLength { get; set; }
            public string sFocusDistance { get; set; }
            public int iFocusDistance { get; set; }
            public byte[] bFocusDistance { get; set; }
            public string sApertureTStopInteger { get; set; }
            public int iApertureTStopInteger { get; set; }
            public byte[] bApertureTStopInteger { get; set; }
            public int iApertureTStopIntegerFraction { get; set; }
            public string sHyperfocalSetting { get; set; }
            public int iHyperfocalSetting { get; set; }
            public byte[] bHyperfocalSetting { get; set; }
            public string sNearFocusDistance { get; set; }
            public int iNearFocusDistance { get; set; }
            public byte[] bNearFocusDistance { get; set; }
            public string sFarFocusDistance { get; set; }
            public int iFarFocusDistance { get; set; }
            public byte[] bFarFocusDistance { get; set; }
            public string sHorizontalFieldOfView { get; set; }
            public int iHorizontalFieldOfView { get; set; }
            public byte[] bHorizontalFieldOfView { get; set; }
            public string sEntrancePupilPosition { get; set; }
            public int iEntrancePupilPosition { get; set; }
            public byte[] bEntrancePupilPosition { get; set; }
            public string sImageHeights { get; set; }
            public int[] iImageHeights { get; set; }
            /// <summary>
            /// The int and float height arrays are separate references and may differ in length or
            /// content.
            /// </summary>
            public float[] fImageHeights { get; set; }
            public byte[] bImageHeights { get; set; }
            public string sShadingData { get; set; }
            public int[] iShadingData { get; set; }
            public byte[] bShadingData { get; set; }
            public string sDistortionData { get; set; }
            public int[] iDistortionData { get; set; }
            public byte[] bDistortionData { get; set; }
            public bool CompatibleWithCooke { get; set; }
        }
        public struct LensTypeName
        {
            public string CompleteCommand { get; set; }
            public string NameOfLensType { get; set; }
            public bool CompatibleWithCooke { get; set; }
        }
        public struct ManufacturerName
        {
            public string CompleteCommand { get; set; }
            public string sNameOfManufacturer { get; set; }
            public bool CompatibleWithCooke { get; set; }
        }
        /// <summary>
        /// The temperature is only a string, with no unit or numeric field, so any comparison needs
        /// parsing first.
        /// </summary>
        public struct Temperature
        {
            public string CompleteCommand { get; set; }
            public string sCurrentTemperature { get; set; }
            public bool CompatibleWithCooke { get; set; }
        }
        public struct FirmwareVersion2
        {
            public string CompleteCommand { get; set; }
            public string sFirmwareVersionNumber { get; set; }
            public bool CompatibleWithCooke { get; set; }
        }
        /// <summary>
        /// Serial number and firmware version appear here as well as in LensIdentity, so the same
        /// lens value can be stored twice and the two copies can differ.
        /// </summary>
        public struct DisplaySettings
        {
            public string CompleteCommand { get; set; }
            public string sFocusScaleRingType { get; set; }
            public string sDisplayUnits { get; set; }
            public string sFilmSizeCircleOfConfusion { get; set; }
            public string sNumberAssociatedWithFilmSize { get; set; }
            public string sIlluminationLevel { get; set; }
            public string sLensSerialNumber { get; set; }
            public string sFirmwareVersionNumber { get; set; }
            public bool CompatibleWithCooke { get; set; }
        }
        /// <summary>
        /// The baud rate is text, so it must be parsed before any numeric use.
        /// </summary>
        public struct SerialSettings
        {
            public string CompleteCommand { get; set; }
            public string sBaudRate { get; set; }
            public string sDataType { get; set; }
            public string sDisplayUnits { get; set; }
            public bool CompatibleWithCooke { get; set; }
        }
        /// <summary>
        /// AckResponse, SimpleResponse and the other Ack records below carry only the reply text
        /// and the flag; they differ only in type, which keeps each LensData field bound to one
        /// reply kind.
        /// </summary>
        public struct AckResponse
        {
            public string CompleteCommand { get; set; }
            public bool CompatibleWithCooke { get; set; }
        }

        /// <summary>
        /// Same members as LensIdentity minus FirmwareVersion; the two are distinct types and not
        /// assignable to each other.
        /// </summary>
        public struct LensInfoShort
        {
            public string CompleteCommand { get; set; }
            public string SerialNumber { get; set; }
            public string OwnerData { get; set; }
            public string LensType { get; set; }
            public string FocalLengthMin { get; set; }
            public string FocalLengthMax { get; set; }
            public string StartUpUnits { get; set; }
            public string TransmissionFactor { get; set; }
            public bool CompatibleWithCooke { get; set; }
        }

        public struct StatusAck
        {
            public string CompleteCommand { get; set; }
            public bool CompatibleWithCooke { get; set; }
        }
        public struct ReadAck
        {
            public string CompleteCommand { get; set; }
            public bool CompatibleWithCooke { get; set; }
        }
        public struct WriteAck
        {
            public string CompleteCommand { get; set; }
            public bool CompatibleWithCooke { get; set; }
        }
        /// <summary>
        /// CircleOfConfusionInfo, CircleOfConfusionState and CircleOfConfusionDetail have identical
        /// members and keep the circle of confusion as text only.
        /// </summary>
        public struct CircleOfConfusionInfo
        {
            public string CompleteCommand { get; set; }
            public string sCircleOfConfusion { get; set; }
            public bool CompatibleWithCooke { get; set; }
        }
        public struct CircleOfConfusionState
        {
            public string CompleteCommand { get; set; }
            public string sCircleOfConfusion { get; set; }
            public bool CompatibleWithCooke { get; set; }
        }

        public struct ResetAck
        {
            public string CompleteCommand { get; set; }
            public bool CompatibleWithCooke { get; set; }
        }
        public struct ToggleAck
        {
            public string CompleteCommand { get; set; }
            public bool CompatibleWithCooke { get; set; }
        }
        public struct QueryAck
        {
            public string CompleteCommand { get; set; }
            public bool CompatibleWithCooke { get; set; }
        }
        public struct SetAck
        {
            public string CompleteCommand { get; set; }
            public bool CompatibleWithCooke { get; set; }
        }
        public struct CircleOfConfusionDetail
        {
            public string CompleteCommand { get; set; }
            public string sCircleOfConfusion { get; set; }
            public bool CompatibleWithCooke { get; set; }
        }
        public struct ClearAck
        {
            public string CompleteCommand { get; set; }
            public bool CompatibleWithCooke { get; set; }
        }

        public struct ConfirmAck
        {
            public string CompleteCommand { get; set; }
            public bool CompatibleWithCooke { get; set; }
        }
        public struct NotifyAck
        {
            public string CompleteCommand { get; set; }
            public bool CompatibleWithCooke { get; set; }
        }
        public struct PingAck
        {
            public string CompleteCommand { get; set; }
            public bool CompatibleWithCooke { get; set; }
        }
    }
}
