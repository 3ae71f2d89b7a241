/*
 * Pairs a template type name with its text for XML and data contract serialization.
 */
using System;
using System.Runtime.Serialization;

namespace IxleLia.DataTypes
{
    [Serializable]
    [DataContract()]
    public class ReturnMessageInfo
    {
        [DataMember]
        public string Type { get; set; }
        [DataMember]
        public string Value { get; set; }
    }
}
