/*
 * Plain property bag for update settings; every value, including flag-like ones, is held as a
 * string.
 */
namespace UpdateDepend.Common
{
    public class UpdateConfigInfo
    {
        public string RemineVersion { get; set; }
        public string IsRemine { get; set; }
        public string Address { get; set; }
        public string ProductCode { get; set; }
        public string ProVersionCode { get; set; }
        public string DependProductCode { get; set; }
        public string DependProVersionCode { get; set; }
    }
}
