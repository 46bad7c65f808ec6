/*
 * Describes one sweepstakes draw. It records the name, frequency as an ID and text, type, prize
 * count, threshold count, and status as an ID and name. It also has the image, the market as an ID
 * and name, the step, its own and parent draw IDs, and the draw date. Draw, frequency, status,
 * prize and market values are short, so each holds at most 32767. Some strings start empty and
 * others start null, so null checks differ by property.
 */
using System;

namespace PMSBL.Entity
{
    [Serializable]
    public class SweepStakes : BaseEntity
    {
        private string _drawName = string.Empty;
        private string _drawFrequency = string.Empty;
        private string _drawType = string.Empty;
        private short _drawFrequencyId;
        private short _prizes;
        private int _thresholdCount;
        private string _drawImage;
        /// <summary>
        /// Starts empty, as do the draw name, frequency and type. The image and status name start
        /// null.
        /// </summary>
        private string _marketName=string.Empty;
        /// <summary>
        /// StepID is an int while the other IDs here are short, so converting between them needs an
        /// explicit cast.
        /// </summary>
        private int _StepID;
        /// <summary>
        /// DrawID and ParentDrawID both default to 0. Nothing here links a parent ID to an existing
        /// draw.
        /// </summary>
        private short _drawID;
        private short _parentdrawID;
        /// <summary>
        /// Nullable; stays null until a date is assigned.
        /// </summary>
        private DateTime? _drawDate;
       
        private short _drawStatusId;
        private string _drawStatusName;
        /// <summary>
        /// MarketId is short here but int or byte on other entities, so passing it on may need a
        /// cast.
        /// </summary>
        private short _marketId;

        public string DrawName
        {
            get { return _drawName; }
            set { _drawName = value; }
        }

        public short DrawFrequencyId
        {
            get { return _drawFrequencyId; }
            set { _drawFrequencyId = value; }
        }

        public string DrawFrequency
        {
            get { return _drawFrequency; }
            set { _drawFrequency = value; }
        }

        public string DrawType
        {
            get { return _drawType; }
            set { _drawType = value; }
        }

        public short Prizes
        {
            get { return _prizes; }
            set { _prizes = value; }
        }

        public int ThresholdCount
        {
            get { return _thresholdCount; }
            set { _thresholdCount = value; }
        }

        public short DrawStatusId
        {
            get { return _drawStatusId; }
            set { _drawStatusId = value; }
        }


        public int StepID
        {
            get { return _StepID; }
            set { _StepID = value; }
        }


        public short DrawID
        {
            get { return _drawID; }
            set { _drawID = value; }
        }
        public short ParentDrawID
        {
            get { return _parentdrawID; }
            set { _parentdrawID = value; }
        }

        public DateTime? DrawDate
        {
            get { return _drawDate; }
            set { _drawDate = value; }
        }
        public string DrawImage
        {
            get { return _drawImage; }
            set { _drawImage = value; }
        }

        public string DrawStatusName
        {
            get { return _drawStatusName; }
            set { _drawStatusName = value; }
        }

        public string MarketName
        {
            get { return _marketName; }
            set { _marketName = value; }
        }

        public short MarketId
        {
            get { return _marketId; }
            set { _marketId = value; }
        }
    }
}
