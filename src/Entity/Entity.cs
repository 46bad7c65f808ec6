/*
 * Plain serializable data shapes for masking and piping rules: an XMaskingLogic or XPipingLogic
 * holds a list of conditions, and each condition pairs an XSource with an XTarget, each naming a
 * question ID and a list of answers. Logics, conditions, sources and targets each carry their own
 * Sequence number, and logics and conditions also carry a Status flag.
 */
using System;
using System.Collections.Generic;

   

namespace PMSBL.Entity
{
    /// <summary>
    /// Members start at 1, so a default value of 0 matches neither Done nor NotDone.
    /// </summary>
    public enum BidFollowUpStatus
    {
        Done = 1,
        NotDone = 2
    }

    [Serializable]
    public class XMaskingLogic
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public List<XMaskingCondition> MaskingConditions { get; set; }
        public int Sequence { get; set; }
        public bool Status { get; set; }
    }

    [Serializable]
    public class XSource
    {
        public int QuestionID { get; set; }
        public List<XAnswer> answers { get; set; }
        public int Sequence { get; set; }
    }

    [Serializable]
    public class XTarget
    {
        public int QuestionID { get; set; }
        public List<XAnswer> answers { get; set; }
        public int Sequence { get; set; }
    }

    [Serializable]
    public class XMaskingCondition
    {
        public  XSource Source { get; set; }
        public XTarget Target { get; set; }
        public int Sequence { get; set; }
        public bool Status { get; set; }
    }

    [Serializable]
    public class XPipingLogic
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public List<XPipingCondition> PipingConditions { get; set; }
        public int Sequence { get; set; }
        public bool Status { get; set; }
    }

    [Serializable]
    public class XPipingCondition
    {
        public XSource Source { get; set; }
        public XTarget Target { get; set; }
        public int Sequence { get; set; }
        public bool Status { get; set; }
    }

    [Serializable]
    public class WAXCampiagn : PMSBL.Entity.PSWebService.WSBaseEntity
    {
        /// <summary>
        /// The field is created with its owner, so a new WAXCampiagn never starts with a null
        /// xcampaign.
        /// </summary>
        public XCampiagn xcampaign = new XCampiagn();
    }
}
