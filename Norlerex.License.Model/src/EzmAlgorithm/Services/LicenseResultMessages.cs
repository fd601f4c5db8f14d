/*
 * Maps result codes 0 to 12 to fixed English messages, covering the codes the V1 VerifyLicense
 * returns (0, 3, 4, 8 and 10). GetMessage indexes the dictionary directly and throws
 * KeyNotFoundException for any other number, so HasMessage guards it.
 */
using System.Collections.Generic;

namespace Norlerex.License.Model.EzmAlgorithm.Services
{
    public static class LicenseResultMessages
    {
        private static readonly Dictionary<int,string> LicenseResultErrorMessages = new()
        {
            {0, "OK"},
            {1, "Wrong license number"},
            {2, "Time exceeded"},
            {3, "Wrong key type"},
            {4, "Hardware Id does not match"},
            {5, "Hardware Id not valid for this device"},
            {6, "Error writing date"},
            {7, "Invalid date"},
            {8, "License code mismatch"},
            {9, "Checksum error"},
            {10, "error"},
            {11, "Date or time manipulation"},
            {12, "Date or time of system is outdated"}
        };
        public static bool HasMessage(int number)
        {
            return LicenseResultErrorMessages.ContainsKey(number);
        }

        public static string GetMessage(int number)
        {
            return LicenseResultErrorMessages[number];
        }
    }
}
