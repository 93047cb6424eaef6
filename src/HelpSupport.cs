using UnityEngine;
using System.IO;

public class HelpSupport : MonoBehaviour {
	public	tk2dUITextInput	supportCodeTextInput;
	public	GameObject		codeRedeemedDialog;
	public	GameObject		codeErrorDialog;
	public	string			customerSupportID;
	public	string			numCookiesToGive;
	public	string			supportCode;
		
	void Start () {
	
	}
	
	void Update () {
	}

	bool validateSupportCode(string supportCode) {
		if(supportCode.Length != 16) {
			return false;
		}
		if(supportCode[0] != 'C') {
			return false;
		}
		char[] IDstring = GetSupportID();
		if(supportCode[8] != IDstring[7]) {
			return false;
		}
		if(supportCode[9] != IDstring[3]) {
			return false;
		}
		if(supportCode[10] != IDstring[5]) {
			return false;
		}
		if(supportCode[11] != IDstring[14]) {
			return false;
		}
		return true;
	}
	
	public void RedeemSupportCode() {
		string redeemStr = supportCodeTextInput.Text;
		if(!validateSupportCode(redeemStr)) {
			codeErrorDialog.SetActive(true);
			return;
		}
		
		char[] numStrChars = new char[6];
		//offsetting by 48 because ascii chars 0=48 to 9=57 and 'P' (80)
		for(int i=0;i<6;i++) {
			numStrChars[i] = (char)(48 + (redeemStr[2+i] - 80));
		}
		string newNumStr = "" + numStrChars[0] + numStrChars[1] + numStrChars[2] + numStrChars[3] + numStrChars[4] + numStrChars[5];
		int cookieCount = 0;
		int.TryParse(newNumStr, out cookieCount);

		Creeps1FileIO.AddToCookies(cookieCount);
		Creeps1FileIO.AddToCookiesCollected(cookieCount);	
		GenerateSupportID();
		
		SupportCodeRedeemed p = codeRedeemedDialog.GetComponent<SupportCodeRedeemed>();
		p.rewardText.text = "You've been given " + cookieCount.ToString("n0") + " Cookies!";		
		codeRedeemedDialog.SetActive(true);
	}
	
	void GenerateSupportID() {
		FileStream file = new FileStream(Application.persistentDataPath + "/supportid.txt", FileMode.Create);
		BinaryWriter bw = new BinaryWriter(file);
		
		for(int i=0;i<8;i++) {
			//two ascii chars, first is hex (P->Z), second is 0 to 9
			int hex = Random.Range(0,11); //0 or higher, and less than 11
			int num = Random.Range(0,10); //0 or higher, and less than 10
			
			//char 80('P') is the first letter that will always be encountered
			bw.Write((char)('P' + hex) );
			bw.Write((char)('0' + num) );
		}
		
		bw.Close();
		file.Close();
	}
	
	char[] GetSupportID() {
		if(File.Exists(Application.persistentDataPath + "/supportid.txt")) {
			FileStream file = new FileStream(Application.persistentDataPath + "/supportid.txt", FileMode.Open);
			BinaryReader br = new BinaryReader(file);
			char[] data = br.ReadChars(16);
			br.Close();
			file.Close();
			return data;
		} else {
			GenerateSupportID();
			return GetSupportID();
		}		
	}	
	
	void EmailSupport() {
		// Email Address
		string emailAddress = "androidsupport@game-studio.example";

		// Email Subject
		string subject = MyEscapeURL("Creeps Support Request");
	
		string version = "" + CurrentBundleVersion.version;
		
		char[] supportID = GetSupportID();
	
		// Email body
		string body = MyEscapeURL("Hi! I need help with... [TYPE YOUR QUESTION HERE BEFORE SENDING]" + "\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n" +
			"Android" +
			" - Game Version " + version +
			"       Support ID: " + supportID[0] + supportID[1] + supportID[2] + supportID[3] +
			supportID[4] + supportID[5] + supportID[6] + supportID[7] + supportID[8] + supportID[9] +
			supportID[10] + supportID[11] + supportID[12] + supportID[13] + supportID[14] + supportID[15]);
	
		// Open link
		Application.OpenURL("mailto:" + emailAddress + "?subject=" + subject + "&body=" + body);
	}
	
	string MyEscapeURL(string url) {
		return WWW.EscapeURL(url).Replace("+","%20");
	}
	
	void GenerateSupportCode() {
		//6 chars to contain cookie value to be accepted
		char[] numStrChars = new char[6];
		char[] hexStr = new char[16];
		
		for(int i=0;i<6;i++) {
			int num = 0;
			int.TryParse("" + numCookiesToGive[i], out num);	//int of that char
			
			//create hex string of chars that correspond to that char
			//eg. 000000 -> PPPPPP
			numStrChars[i] = (char)('P' + num);
		}
		
		//first 2 chars identify the kind of code, always "C0" for now
		hexStr[0] = 'C';
		hexStr[1] = '0';
		
		//next 6 chars are the encoded number ("P" == 0, etc.)
		for(int i=0;i<6;i++) {
			hexStr[2+i] = numStrChars[i];
		}
		
		//next 4 chars are copied from the customerSupportID
		hexStr[8]  = customerSupportID[7];
		hexStr[9]  = customerSupportID[3];
		hexStr[10] = customerSupportID[5];
		hexStr[11] = customerSupportID[14];
		
		//random 4 letters
		for(int i=0;i<4;i++) {
			hexStr[12+i] = (char)('P' + Random.Range(0,11));
		}
		
		supportCode = "" + hexStr[0]  + hexStr[1]  + hexStr[2]  + hexStr[3]  + hexStr[4]  + hexStr[5] +
						   hexStr[6]  + hexStr[7]  + hexStr[8]  + hexStr[9]  + hexStr[10] + hexStr[11] +
						   hexStr[12] + hexStr[13] + hexStr[14] + hexStr[15];
	}
}
