// Plain stand-in for the Microsoft sign-in service behind the user form's sign-in button, written here.
// That service can't be had: sign-in is not available, and the form says so.
using UnityEngine;

public static class MicrosoftSSO
{
	public const string NotAvailable = "Sign-in is not available.";

	public static void CreateLoginPanel(UserInfoForm form)
	{
		Debug.Log("MicrosoftSSO: " + NotAvailable);
		UIMessager.ShowAlert(NotAvailable, false);
	}
}
