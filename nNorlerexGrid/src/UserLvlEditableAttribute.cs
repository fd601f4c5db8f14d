using System;

namespace nNorlerexGrid
{
    /// <summary>
    /// Attribute to describe the needed Userlevel for editing the property
    /// </summary>
    public class UserLvlEditableAttribute : Attribute
    {
        /// <summary>
        /// Required user level; a higher number means a stricter requirement, since Equals compares
        /// with greater-or-equal.
        /// </summary>
        private int _userLVL;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="UserLVL">
        /// needed user level to edit the property
        /// </param>
        public UserLvlEditableAttribute(int UserLVL)
        {
            _userLVL = UserLVL;
        }

        // should be overided because of System.Attribute.TypeIdentifier
        /// <summary>
        /// should be overided because of System.Attribute.TypeIdentifier
        /// </summary>
        /// <param name="obj">
        /// eat atttribute object
        /// </param>
        /// <returns>
        /// true ir the attribute has a higher user lvl
        /// </returns>
        public override bool Equals(object obj)
        {
            // Not symmetric: a.Equals(b) is true when b's level is at least a's, so equal hash
            // codes do not imply Equals in both directions. A null or other attribute type throws
            // on the cast.
            if(((UserLvlEditableAttribute)obj)._userLVL >= _userLVL)
                return true;
            return false;
        }

        // should be overided because of System.Attribute.TypeIdentifier
        /// <summary>
        /// should be overided because of System.Attribute.TypeIdentifier
        /// </summary>
        /// <returns>
        /// hashcode of the user lvl int
        /// </returns>
        public override int GetHashCode()
        {
            // Equal levels give equal hashes.
            return _userLVL.GetHashCode();
        }
    }
}
