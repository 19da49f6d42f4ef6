/*
 * Sends registration request 10006 with account fields, a Unix-seconds timestamp and Android
 * device identifiers, plus a "sign" field. The sign is the SHA-1 hash of the identifiers, account
 * fields and timestamp joined with "|", followed by a fixed "|1|1" segment and the key constant.
 * It is written as uppercase hex without dashes.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using NetworkFrame;
using ResourceLoad;
using UnityEngine;

namespace meltania
{	
	public class RegisterBridaFenInfo
	{
		public  string CbtName = string.Empty;
		public  string CbtPassword = "<cbt-password>";
		public  string Sex = "1";
		public  string Nickname = "apple";
		public  const string World = "1";
		public  const string key = "<signing-key>";
		public  const string keyVersion = "1";
		
		public void Register(NetworkCallback cb, NetworkErrorCallback cbErr)
		{
			NetworkArgument arg = new NetworkArgument();
			arg.AddParam("mob", CbtName);
			arg.AddParam("password", CbtPassword);
			arg.AddParam("sex", Sex);
			arg.AddParam("nick", Nickname);
			arg.AddParam("world", World);
			arg.AddParam("device", GameCore.Config.curDevice.ToString());
			
			TimeSpan span = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);        
			// The timestamp is seconds since the Unix epoch, and Convert.ToInt64 rounds the
			// fractional part to the nearest whole second.
			string timeStamp = Convert.ToInt64(span.TotalSeconds).ToString();
			arg.AddParam("timeStamp", timeStamp);
			
			string device_id;
			string imei;
			string imsi;
			string mac;
			
			device_id = GameCore.AndroidSystemInfo.GetAndroidID();

			imei = GameCore.AndroidSystemInfo.GetAndroidIMEI();	
			
			imsi = GameCore.AndroidSystemInfo.GetAndroidIMSI();
			
			mac = GameCore.AndroidSystemInfo.GetAndroidMacAddr();
		
			arg.AddParam("androidid", device_id);
			arg.AddParam("imei", imei);
			arg.AddParam("imsi", imsi);
			arg.AddParam("mac", mac);
			
			// Changing any field, its position or the "|1|1" segment changes the sign. Nickname
			// and world are sent but are not part of the hashed text.
			string encrypt = device_id + "|" + imei + "|" + imsi + "|" + mac + "|" + CbtName + "|" + CbtPassword + "|" + Sex + "|" + timeStamp + "|1|1" + "|" + key;
			byte[] plain = Encoding.UTF8.GetBytes(encrypt);
			SHA1 sha = new SHA1CryptoServiceProvider();
			byte[] cipher = sha.ComputeHash(plain);
			// BitConverter produces dash-separated hex pairs, so removing the dashes leaves 40 hex
			// characters for the 20-byte digest.
			string str_cipher = System.BitConverter.ToString(cipher).Replace("-", string.Empty);
			arg.AddParam("sign", str_cipher);
			
			NetworkHandler.Instance.Request(10006, arg, cb, cbErr);
		}
	};

}
