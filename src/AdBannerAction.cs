/*
 * Declares a banner ad action whose only member is an empty constructor.
 */
using UnityEngine;

namespace jalvoLia
{
    public class AdBannerAction : AdAction
	{
		public AdBannerAction ()
		{
		}
	}
	
}
