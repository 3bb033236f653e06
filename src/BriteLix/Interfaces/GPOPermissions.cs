/*
 * Lists permission levels for GPOs, WMI filters, starter GPOs and containers as explicit hex
 * values, so members can be added or reordered without shifting the others.
 * RegisteredObject.ApplicablePermissions holds arrays of these values.
 */
using System;

namespace BriteLix.Interfaces
{
	public enum GPOPermissions
	{
		//
		// GPO permissions - see https://technet.microsoft.com/en-us/library/cc757429(v=ws.10).aspx
		//
		permGPOApply = 0x00010000,
		permGPORead = 0x00010100,
		permGPOEdit = 0x00010101,
		permGPOEditSecurityAndDelete = 0x00010102,	// aka Full Control in Group Policy Object editor
		permGPOCustom = 0x00010103,

		permWMIFilterEdit = 0x00020000,
		permWMIFilterFullControl = 0x00020001,
		permWMIFilterCustom = 0x00020002,

		permStarterGPORead = 0x00030500,
		permStarterGPOEdit = 0x00030501,
		permStarterGPOFullControl = 0x00030502,
		permStarterGPOCustom = 0x00030503,

		permSOMWMICreate = 0x00100300,
		permSOMWMIFullControl = 0x00100301,

		permSOMGPOCreate = 0x00100400,

		permSOMStarterGPOCreate = 0x00100500,

		permSOMLogging = 0x00180100,

		permSOMPlanning = 0x00180200,

		permSOMLink = 0x001C0000,
	}
}
