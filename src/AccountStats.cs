/*
 * Summarizes per-subscription client counts taken from the attributes of each Clients child
 * element. The outer constructor filters those elements, wraps each in SubscriptionStats and then
 * sets TotalCount from the finished list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;


namespace IxleLia.DataTypes
{
    [DataContract]
    public class AccountStats
    {
        #region Properties

        [DataMember]
        public int TotalCount { get; set; }

        [DataMember]
        public List<SubscriptionStats> Subscriptions { get; set; }

        #endregion

        public AccountStats(XElement accountStatsElement)
        {
            // Clients elements whose Count attribute reads as -1, the default passed here, are
            // dropped before wrapping.
            Subscriptions = (from clients in accountStatsElement.Elements("Clients")
                             where clients.GetAttributeValue("Count", -1) != -1
                             select new SubscriptionStats(clients)).ToList();
            // TotalCount counts the kept entries, not the sum of their Count values: three Clients
            // with counts 4, 7 and -1 give TotalCount 2.
            TotalCount = Subscriptions.Count;
        }

        [DataContract]
        public class SubscriptionStats
        {
            #region Properties
            [DataMember]
            public int SubscriptionID { get; set; }

            [DataMember]
            public string SubscriptionName { get; set; }

            [DataMember]
            public int Count { get; set; }
            #endregion

            public SubscriptionStats(XElement subscriptionElement)
            {
                SubscriptionID = subscriptionElement.GetAttributeValue("SubscriptionID", -1);
                SubscriptionName = subscriptionElement.GetAttributeValue("SubscriptionName", string.Empty);
                Count = subscriptionElement.GetAttributeValue("Count", -1);
            }
        }
    }
}
