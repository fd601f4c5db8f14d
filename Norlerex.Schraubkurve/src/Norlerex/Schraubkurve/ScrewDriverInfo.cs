/*
 * Holds one screwdriver's settings and derives its maximum torque from the number after the first
 * hyphen in its name; only code in this assembly can construct it.
 */
using System;


namespace Norlerex.Schraubkurve
{
	/// <summary>
	/// Contains info specific to a particular screwdriver
	/// </summary>
	public sealed class ScrewDriverInfo
	{
        internal ScrewDriverInfo(string name,
                                 double gear,
                                 int efficiency,
                                 int anglefactor,
                                 float calib,
                                 int torqueShift)
        {
            mName = name;
            mGear = gear;
            mEfficiency = efficiency;
            mAnglefactor = anglefactor;
            mCalib = calib;
            mTorqueShift = torqueShift;

            #region Extract maximum torque from name
            // IndexOf finds the first hyphen; a name that starts with a hyphen or has none yields
            // no torque and throws.
            int ii = mName.IndexOf("-");
            if (ii > 0)
            {
                // Everything after the hyphen must parse as a float or Single.Parse throws; for
                // example "AB-250" gives 250, then 25 after division by MAXTORQUEFACTOR.
                string typeNumberText = mName.Substring(ii + 1);
                mMaxTorque = Single.Parse(typeNumberText);
                mMaxTorque /= MAXTORQUEFACTOR;
            }
            else
                throw new SystemException("Unknown screwdriver type " + mName);
            #endregion
        }

        public string mName;
        public double mGear;
        public int mEfficiency;
        public int mAnglefactor;
        public float mCalib;
        public float mMaxTorque;
        public int mTorqueShift;
        private const float MAXTORQUEFACTOR = 10.0f;

        public override string ToString()
        {
            // Max torque and torque shift are left out of this text.
            return mName + "(transmission ratio: " + mGear.ToString() +
                ", efficiency: " + mEfficiency.ToString() +
                ", increments: " + mAnglefactor.ToString() +
                ", calibration: " + mCalib.ToString() + ")";
        }
    }
}
