// Stand-in for I2 Localization's Language type, which the scripts only hold in serialized fields.
namespace I2.Loc
{
    public class Language { }
}
