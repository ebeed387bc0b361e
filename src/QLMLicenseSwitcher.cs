/*
 * Builds Qlm license objects and picks an XML settings file name according to the licenceType set
 * on a QLMLicenseSwitcher component in the scene. Both static entry points find the component with
 * FindObjectOfType, then switch on its enum. Each product factory starts from GetBaseLicense's
 * shared engine, key storage and AES settings, then adds its own product definition and public
 * key. Enum values without a case, including RVR, fall through to the RVR licence and file.
 */
using UnityEngine;
using QlmLicenseLib;

public class QLMLicenseSwitcher : MonoBehaviour {
    public enum LicenceType {RVR, RVR_SC, CibleVR, OptoVR, SimulationAutoroutiere };
    
    public LicenceType licenceType;

    /// <summary>
    /// Requires an active QLMLicenseSwitcher in the loaded scene: if FindObjectOfType finds none it
    /// returns null, and reading licenceType throws. The lookup runs twice, once for the log and
    /// once for the switch.
    /// </summary>
    public static QlmLicense GetLicence()
    {
        Debug.Log("GetLicence for " + FindObjectOfType<QLMLicenseSwitcher>().licenceType.ToString());
        switch (FindObjectOfType<QLMLicenseSwitcher>().licenceType)
        {
            case LicenceType.RVR_SC:                
                return GetRVRSCLicence();                
            case LicenceType.CibleVR:                
                return GetCibleVRLicence();                
            case LicenceType.OptoVR:
                return GetOptoVRLicence();
            case LicenceType.SimulationAutoroutiere:                
                return GetSimulationAutoroutiereLicence();                
            default:                
                return GetRVRLicense();                
        }
    }
    /// <summary>
    /// Must stay in step with GetLicence: a new LicenceType needs a case in both switches, or it
    /// silently gets the RVR licence and file.
    /// </summary>
    public static string GetXmlSettingsFile()
    {
        Debug.Log("GetXmlSettingsFile for " + FindObjectOfType<QLMLicenseSwitcher>().licenceType.ToString());
        switch (FindObjectOfType<QLMLicenseSwitcher>().licenceType)
        {
            case LicenceType.RVR_SC:
                return "RVR sans cible 1.0.lw.xml";
            case LicenceType.CibleVR:
                return "CibleVR 0.61.lw.xml";
            case LicenceType.OptoVR:
                return "OptoVR 1.0.lw.xml";
            case LicenceType.SimulationAutoroutiere:
                return "Simulation Autoroutière 0.98.lw.xml";
            default:
                return "RVR 1.0.lw.xml";
        }
    }
    /// <summary>
    /// Returns a new object on each call, so each product factory can change it without affecting
    /// the others.
    /// </summary>
    static QlmLicense GetBaseLicense()
    {
        return new QlmLicense()
        {
            LicenseEngineLibrary = ELicenseEngineLibrary.QlmLibraryNet,
            CommunicationEncryptionKey = "YOUR_COMMUNICATION_ENCRYPTION_KEY",
            DefaultWebServiceUrl = "https://quicklicensemanager.com/sample-vendor/qlm/qlmservice.asmx",
            StoreKeysLocation = EStoreKeysTo.StoreKeysInXmlLicenseFile,
            EncryptionAlgorithm = QlmEncryptionAlgorigthm.AES
        };
    }
    static QlmLicense GetRVRLicense()
    {
        QlmLicense lic = GetBaseLicense();        
        lic.DefineProduct(1, "RVR", 1, 0, string.Empty, "YOUR_RVR_ENCRYPTION_KEY");
        lic.PublicKey = "YOUR_RVR_PUBLIC_KEY";
        return lic;
    }
    static QlmLicense GetCibleVRLicence()
    {
        QlmLicense lic = GetBaseLicense();
        // The two numbers after the name match the 0.61 in the CibleVR settings file name above.
        lic.DefineProduct(10, "CibleVR", 0, 61, string.Empty, "YOUR_CIBLEVR_ENCRYPTION_KEY");
        lic.PublicKey = "YOUR_CIBLEVR_PUBLIC_KEY";
        return lic;
    }
    static QlmLicense GetOptoVRLicence()
    {
        QlmLicense lic = GetBaseLicense();
        lic.DefineProduct(15, "OptoVR", 1, 0, string.Empty, "YOUR_OPTOVR_ENCRYPTION_KEY");
        lic.PublicKey = "YOUR_OPTOVR_PUBLIC_KEY";
        return lic;
    }
    static QlmLicense GetRVRSCLicence()
    {
        QlmLicense lic = GetBaseLicense();        
        lic.DefineProduct(22, "RVR sans cible", 1, 0, string.Empty, "YOUR_RVR_SC_ENCRYPTION_KEY");
        lic.PublicKey = "YOUR_RVR_SC_PUBLIC_KEY";
        return lic;
    }
    static QlmLicense GetSimulationAutoroutiereLicence()
    {
        QlmLicense lic = GetBaseLicense();
        lic.DefineProduct(8, "Simulation Autoroutière", 0, 98, string.Empty, "YOUR_SIMULATION_AUTOROUTIERE_ENCRYPTION_KEY");
        lic.PublicKey = "YOUR_SIMULATION_AUTOROUTIERE_PUBLIC_KEY";
        return lic;
    }
}
