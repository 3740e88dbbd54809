/*
 * Supplies the admin space's persistence mapper: a web API client aimed at the server's admin
 * endpoint. It logs in with the credentials from SetUserCredentials, or as "local" with the
 * generated process password when no user is set.
 */
using System;
using Eco.Persistence;
using AppCompleteGenericCommon;
using Eco.Handles;

namespace AppCompleteGeneric
{
    public class PMPForAdmin : PersistenceMapperProvider
    {
        static PMPForAdmin()
        {

            // Runs once before first use of the type, registering the admin space type.
            EcoSpace.RegisterEcoSpaceType(typeof(AppCompleteAdminEcoSpace));
        }

        public static PMPForAdmin Instance { get { return PersistenceMapperProvider.GetInstance<PMPForAdmin>(); } }

        public PMPForAdmin()
        {
            NorviRen.WebApi.Client.PersistenceMapperWEBAPIClient pmpwcb = new NorviRen.WebApi.Client.PersistenceMapperWEBAPIClient();

            pmpwcb.Uri = AppCompleteGenericCommon.Common.GetNorviRenServerUrl()+ "api/admin_WebApi";
            // An empty user name counts as unset, like null.
            if (String.IsNullOrEmpty(AppCompleteAdminEcoSpace._user))
            {
                pmpwcb.ServerUserName = "local";
                pmpwcb.ServerPassword = AppCompleteAdminEcoSpace.GetTheLocalGeneratedPWD();
            }
            else
            {
                pmpwcb.ServerUserName = AppCompleteAdminEcoSpace._user;
                pmpwcb.ServerPassword = AppCompleteAdminEcoSpace._pwd;
            }
            PersistenceMapper = pmpwcb;

            EcoSpaceType = typeof(AppCompleteAdminEcoSpace);
        }
    }
}
