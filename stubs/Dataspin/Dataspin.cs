// Replaces the Dataspin service. Its coupon check looks the code up in coupons.txt beside it (one
// "CODE parameters" a line, as coupons made on the service's dashboard); every other call is printed.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace DataspinSettings
{
	public static class Settings
	{
		/// <summary>The coupon table, shipped beside the assembly.</summary>
		public static string CouponTable { get { return Path.Combine(AppContext.BaseDirectory, "Dataspin", "coupons.txt"); } }
	}
}

public class Dataspin
{
	public delegate void CouponHandler(string parameters);
	public static event CouponHandler DataspinCouponAccepted;
	public static event CouponHandler DataspinCouponDeclined;

	public static Dataspin Instance { get; } = new Dataspin();

	static void Print(string what) { Debug.Log("[Dataspin] " + what); }

	public void CheckCoupon(string code)
	{
		string line = File.ReadLines(DataspinSettings.Settings.CouponTable)
			.FirstOrDefault(l => l.Split(' ')[0] == code);
		if (line != null && line.Contains(' '))
			DataspinCouponAccepted?.Invoke(line.Substring(line.IndexOf(' ') + 1).Trim());
		else
			DataspinCouponDeclined?.Invoke("Coupon " + code + " is not valid.");
	}

	public void CustomEvent(int id) { Print("CustomEvent " + id); }
	public void RegisterGooglePlusId(string id) { Print("RegisterGooglePlusId " + id); }
	public void PurchaseItem(string item, int amount, int currency, double price) { Print("PurchaseItem " + item + " " + amount + " " + price); }
	public void EndSession(int unused) { Print("EndSession"); }
	public void PostRace(int score, int a, int b) { Print("PostRace " + score); }
	public void AddBalance(int amount, string source, string item, bool isPremium) { Print("AddBalance " + amount + " " + source); }
}
