using System;
using System.Linq;
using Migrator.Common;

namespace Migrator.Connectors.Extensions
{
    /*
    / <summary>
    / Eine Ansammlung von Extension Methods für SharePointNode Instanzen.
    / </summary>
    */
    public static class SharePointNodeExtensions
    {

        /*
        / <summary>
        / Gibt an ob der übergebene Knoten der Tenant-Administrationssite ist.
        / </summary>
        / <param name="spNode">Ein SharepointNode</param>
        / <returns>true falls dies der Tenant Adminsite Knoten ist</returns>
        */
        public static bool IsRootOfTenantAdminSite(this SharePointNode spNode)
        {
            // All five conditions must hold, and a null node gives false. string.Contains compares
            // ordinally, so the admin-site marker must match the path's case exactly.
            if (spNode != null && spNode.IsSPSite && spNode.IsRoot && !string.IsNullOrEmpty(spNode.FullPath) && spNode.FullPath.Contains(SpConstants.AdminSiteDetection))
            {
                return true;
            }
            return false;
        }
        
    }
}
