// Stand-in for the QLM licensing library (QlmLicenseLib): holds the licence settings and the
// product definition it is given. It makes no key and validates nothing.
namespace QlmLicenseLib
{
    public enum ELicenseEngineLibrary { QlmLibraryNet }
    public enum EStoreKeysTo { StoreKeysInXmlLicenseFile }
    public enum QlmEncryptionAlgorigthm { AES }

    public class QlmLicense
    {
        public ELicenseEngineLibrary LicenseEngineLibrary { get; set; }
        public string CommunicationEncryptionKey { get; set; }
        public string DefaultWebServiceUrl { get; set; }
        public EStoreKeysTo StoreKeysLocation { get; set; }
        public QlmEncryptionAlgorigthm EncryptionAlgorithm { get; set; }
        public string PublicKey { get; set; }
        public int ProductID { get; private set; }
        public string ProductName { get; private set; }
        public int MajorVersion { get; private set; }
        public int MinorVersion { get; private set; }
        public string ProductEncryptionKey { get; private set; }

        public void DefineProduct(int productID, string productName, int majorVersion, int minorVersion, string tag, string encryptionKey)
        {
            ProductID = productID;
            ProductName = productName;
            MajorVersion = majorVersion;
            MinorVersion = minorVersion;
            ProductEncryptionKey = encryptionKey;
        }
    }
}
