/*
 * Checks one runtime permission through the permissions plugin and reports whether the app may
 * proceed. A granted status returns true at once. A denied status on iOS shows an alert offering
 * the app settings and returns false without asking again. Elsewhere, and for any other
 * non-granted status, the permission is requested. A refused answer shows the same alert and
 * returns false. With no main page, the alert is skipped and false is returned.
 */
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace brivinix.Src.Main.Business
{
    public static class PermissionChecker
    {
        static public async Task<bool> CheckPermissions(Permission permission)
        {
            PermissionStatus status = await CrossPermissions.Current.CheckPermissionStatusAsync(permission);
            bool requestConfirmed = false;

            if (status == PermissionStatus.Denied)
            { 
                if (Device.RuntimePlatform == Device.iOS)
                {
                    Task<bool> requestAnswer = Application.Current?.MainPage?.DisplayAlert($"{permission} Erlaubnis", $"Für die vollständige Funktionalität wird {permission} gebraucht.", "Einstellungen", "Später");
                    if (requestAnswer == null)
                        return false;
                    // The first button opens the app settings; either answer ends in false.
                    if (await requestAnswer)
                    {
                        CrossPermissions.Current.OpenAppSettings();
                    }
                    return false;
                }
                // On platforms other than iOS a denial still leads to a fresh request below.
                requestConfirmed = true;
            }

            if (requestConfirmed || status != PermissionStatus.Granted)
            {
                Dictionary<Permission, PermissionStatus> newPermission = await CrossPermissions.Current.RequestPermissionsAsync(new[] { permission });
                // An answer without an entry for this permission counts as success and falls
                // through to true.
                if (newPermission.ContainsKey(permission) && newPermission[permission] != PermissionStatus.Granted)
                {
                    Task<bool> requestAnswer = Application.Current?.MainPage?.DisplayAlert($"{permission} Erlaubnis", $"Für die vollständige Funktionalität wird {permission} gebraucht.", "Einstellungen", "Später");
                    if (requestAnswer == null)
                        return false;
                    if (await requestAnswer)
                    {
                        CrossPermissions.Current.OpenAppSettings();
                    }
                    return false;
                }
            }
            return true;
        }
    }
}
