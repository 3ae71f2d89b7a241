/*
 * Serializable list of send results with no members of its own.
 */
using System;
using System.Collections.Generic;

namespace IxleLia.DataTypes
{
    [Serializable]
    public class SendSMSResultList : List<SendSMSResult>
    { }
}
