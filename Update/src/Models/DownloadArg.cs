/*
 * Data contract for an update download request. The DataMember names map camelCase keys in
 * serialized data onto these properties, so renaming a property does not change the names used in
 * that data.
 */
using System.Runtime.Serialization;

namespace UpdateDepend.Models
{
    [DataContract]
    public class DownloadArg
    {
        [DataMember(Name =  "startName")]
        public string StartName { get; set; }
        [DataMember( Name = "fileSize")]
        public long FileSize { get; set; }
        [DataMember( Name = "downloadUrl")]
        public string DownloadUrl { get; set; }

        [DataMember(Name = "productCode")]
        public string ProductCode { get; set; }

        [DataMember(Name = "proVersionCode")]
        public string ProVersionCode { get; set; }

        [DataMember(Name = "mainProcessName")]
        public string MainProcessName { get; set; }
    }
}
