using UnityEngine;
using Talritix;


namespace Talritix
{
    /// <summary>
    /// Gives access to the Talritix instance held by TalritixImp.
    /// </summary>
    public static class CREATOR
    {
        public static Talritix GetTalritix()
        {
            return TalritixImp.GetInstance();
        }
    }
} 
