using Common.IM.TIMEnum;
using System;

namespace Common.IM.Model
{
    /// <summary>
    /// Class GroupModifyInfoFlagAttribute.
    /// </summary>
    /// <seealso cref="Attribute" />
    public class GroupModifyInfoFlagAttribute : Attribute
    {
        /// <summary>
        /// Gets the flag.
        /// </summary>
        /// <value>The flag.</value>
        public TIMGroupModifyInfoFlag Flag { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupModifyInfoFlagAttribute"/> class.
        /// </summary>
        /// <param name="flag">The flag.</param>
        public GroupModifyInfoFlagAttribute(TIMGroupModifyInfoFlag flag)
        {
            // The flag is fixed when the attribute is built and cannot change afterwards.
            Flag = flag;
        }


    }
}
