/*
 * Holds the user level required to show a property, and overrides Equals so that comparing two
 * instances checks levels rather than identity.
 */
using System;

namespace nNorlerexGrid
{
    public class UserLvlVisibleAttribute : Attribute
    {
        private int _userLVL;
        public UserLvlVisibleAttribute(int UserLVL)
        {
            _userLVL = UserLVL;
        }

        // should be overided because of System.Attribute.TypeIdentifier
        public override bool Equals(object obj)
        {
            // True when the other attribute's level is at least this one's, e.g. this 2 versus
            // other 3 gives true, versus 1 gives false.
            if(((UserLvlVisibleAttribute)obj)._userLVL >= _userLVL)
                return true;
            return false;
        }

        // should be overided because of System.Attribute.TypeIdentifier
        public override int GetHashCode()
        {
            return _userLVL.GetHashCode();
        }
    }
}
