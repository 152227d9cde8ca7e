/*
 * A Unity component that keeps many int, float, double, bool and string fields and exposes public
 * methods, each reading some of those fields and overwriting others. No Unity message methods such
 * as Update appear, so nothing runs unless other code calls these methods, and the result of any
 * call depends on which methods ran before it. Several methods run counting loops that step one
 * field by one and add each new value to another field. Other methods feed the string fields back
 * into string.Format as format strings.
 */
using UnityEngine;

/// <summary>
/// Unity serializes the public fields, so their starting values can come from the inspector. The
/// auto-properties below are not serialized and start at zero.
/// </summary>
public class c9xNm1XQJ6ao0z8c9qc9dlu6bu1PV : MonoBehaviour {

	public int JtnNYIhsjqZT9UcgI1oSF5VwcKXfqXzCgZ1;
	/// <summary>
	/// Counting loops in Gwz5mQfpf2YJuobl, NP8RUaqJ0bXkxmVUE2tBPNx2JmE and FLosbLdUQeYYqUPHKHZTP9
	/// add to it. XLYup1i8A7zjXio_BL21F51OCNeVKgV1PlQQiVE0 divides by it, so it must be nonzero
	/// there or DivideByZeroException is thrown.
	/// </summary>
	int runningTotal;
	bool flagA;
	int linkedCount;
	public bool m21PIqKAWkpz;
	/// <summary>
	/// Used as a format string, so text here must be a valid composite format, or string.Format
	/// throws FormatException.
	/// </summary>
	string formatText;
	float floatA;
	public bool P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7;
	int counterValue;
	int baseValue;
	string suffixText;
	/// <summary>
	/// Also reached through D8kpRMftJXGgteacszeRyCmWY_3d437M_Z, so a write through either name
	/// changes the same value.
	/// </summary>
	int sharedValue;
	float floatB;
	float floatC;
	int storedValue;
	public int KvgP86N56g1vI;
	float floatD;
	bool flagB;
	public bool Fu2KWok40SEYYWmkWyLY;
	int productValue;
	public bool a5ya0Il_daoQlmLGsZKglr;
	string messageText;
	int stepValue;
	bool flagC;
	double doubleA;
	int ratioValue;
	double doubleB;
	public float CYmnMz3D6E2x3ffn_xwPlvb89Kzi;
	bool flagD;
	int sumValue;

	public int C2RKZW7QWS5P9fYC6v1W_kheGaSnDNzFfv1rVmH_ { get; set; }

	public int fDnZdNZLeV0TfZYch1bMel6 { get; set; }

	public int a7Ch0NFOYH_bppNumMe1ygzK70F66KHCs1P { get; set; }

	/// <summary>
	/// Shares storage with formatText. A write through this property and a later write to the field
	/// overwrite each other.
	/// </summary>
	public string A1opsXApF9J5NhLpxx {
		get {
			return formatText;
		}
		set {
			formatText = value;
		}
	}

	/// <summary>
	/// Shares storage with linkedCount, which vZ1m95YnVlKZpGPcUkXf3Jq3lPE8lkO1 uses as a divisor.
	/// </summary>
	public int XPpaNvdevM_C6yS7UtBe9hf0iADEr8Jb4FIj {
		get {
			return linkedCount;
		}
		set {
			linkedCount = value;
		}
	}

	public int KtnVJ1_qOJDvrXayBHmB9ZY_v { get; set; }

	public int JYjz4TNRTMIbsaGNGC5XIx0YmB { get; set; }

	public int L7nOefs1GX1rsYWVdF8TfjoS5Ze { get; set; }

	public int IFpXv4lDsvIRqg8LUmCDL4 { get; set; }

	public int JK0UBj79Fzd_Opu { get; set; }

	public int FIDaQblSvwefUxSsjkSexa2_YBadXwKCDMi { get; set; }

	public int yxyRvrCRuDzjSWKLO0ENnvCoy0MhVpkHXeg2Y { get; set; }

	/// <summary>
	/// Shares storage with messageText. Reading this property inside a method returns whatever that
	/// method last assigned to messageText.
	/// </summary>
	public string KIPYcfLk6SlDIHKsSrZv_pm {
		get {
			return messageText;
		}
		set {
			messageText = value;
		}
	}

	public int XGQyWEYuQ5 { get; set; }

	public int wYiy9IQpQClzJouGjXTSqsKgud { get; set; }

	public int HHjPYLLkMaiaqzW9q { get; set; }

	public int hAz4K2sLki { get; set; }

	public int rp0SQtPqxanEBTmCrnjznsh { get; set; }

	public int mQDdFVtZZ5pCRy4B4enljjqz3Nadd { get; set; }

	public int wgeQhZFjkZCc { get; set; }

	public int Stl2yTC3WOJaNlA4H0r9XoX3 { get; set; }

	public int D8kpRMftJXGgteacszeRyCmWY_3d437M_Z {
		get {
			return sharedValue;
		}
		set {
			sharedValue = value;
		}
	}

	public int CpAkVVLh0OIZEAH { get; set; }

	public int XhJYlSqXNA4oUa5_SmwNqkj { get; set; }

	public int U5pkrxbrtZKpllm12hXf6 { get; set; }

	public int THG1qZwZkZbujoyYUNcfTx9 { get; set; }

	public int CGFv90mVzXONz35pSs6bezpE0fAm { get; set; }

	public int fyGIAZtVEgdsfv1UsUZL0R { get; set; }

	public int gecHoXKpYdTE5 { get; set; }

	public int IhGgEA9g77Ydx9TdMd4u_2 { get; set; }

	public void YY37LBY4I95Ew97xgFkVUIAVkHUVlnWgKqtu() {
		// The property read on the next step returns this new messageText. Example: formatText
		// "{0}!", messageText "a", suffixText "b" make messageText "ab" and then formatText "ab!".
		messageText = KIPYcfLk6SlDIHKsSrZv_pm + suffixText;
		A1opsXApF9J5NhLpxx = string.Format(formatText, KIPYcfLk6SlDIHKsSrZv_pm);
		CpAkVVLh0OIZEAH = FIDaQblSvwefUxSsjkSexa2_YBadXwKCDMi * fDnZdNZLeV0TfZYch1bMel6;
		floatD /= floatD;
		floatC = floatA * floatA;
		fyGIAZtVEgdsfv1UsUZL0R = KtnVJ1_qOJDvrXayBHmB9ZY_v;
		ratioValue = KtnVJ1_qOJDvrXayBHmB9ZY_v;
		// Both strings end equal to suffixText, replacing the values built above.
		formatText = suffixText;
		messageText = suffixText;
		floatA = CYmnMz3D6E2x3ffn_xwPlvb89Kzi + floatB;
		// Net effect: Fu2KWok40SEYYWmkWyLY = Fu2KWok40SEYYWmkWyLY &&
		// !P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7.
		if (Fu2KWok40SEYYWmkWyLY && P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7) {
			Fu2KWok40SEYYWmkWyLY = !Fu2KWok40SEYYWmkWyLY;
		}
		baseValue = 8875;
		IhGgEA9g77Ydx9TdMd4u_2 = 97248;
		Stl2yTC3WOJaNlA4H0r9XoX3 = 59510;
	}

	public void Bf3CVs_orvteTi3wNvAsSc2tcJHmm() {
		doubleB = doubleB;
		doubleA = doubleB;
		// Reads baseValue before any later step in this method writes it.
		// YY37LBY4I95Ew97xgFkVUIAVkHUVlnWgKqtu sets baseValue to 8875.
		CGFv90mVzXONz35pSs6bezpE0fAm = baseValue + wgeQhZFjkZCc;
		floatB = 9359f;
		floatB = 1586f;
		floatB = 3600f;
		floatA = floatA;
		floatC = floatA;
		doubleA = doubleB / doubleB;
		// Net effect: flagD = flagD && !m21PIqKAWkpz.
		if (m21PIqKAWkpz && flagD) {
			flagD = !flagD;
		}
		// Runs HHjPYLLkMaiaqzW9q times, or not at all if it is zero or negative. Example: fDn… at
		// 2 and three passes make it 3, 4, 5 and add 12 to yxy…. Int sums wrap on overflow in the
		// default unchecked context.
		for (int i = 0; i < HHjPYLLkMaiaqzW9q; i++) {
			fDnZdNZLeV0TfZYch1bMel6 += 1;
			yxyRvrCRuDzjSWKLO0ENnvCoy0MhVpkHXeg2Y += fDnZdNZLeV0TfZYch1bMel6;
		}
		floatC -= floatD;
		KIPYcfLk6SlDIHKsSrZv_pm = suffixText + suffixText;
		// Net effect: m21PIqKAWkpz = !m21PIqKAWkpz && Fu2KWok40SEYYWmkWyLY.
		if (Fu2KWok40SEYYWmkWyLY || m21PIqKAWkpz) {
			m21PIqKAWkpz = !m21PIqKAWkpz;
		}
	}

	public void FfbpxB7cTRieZEJ3_CIMf7e() {
		if (flagB) {
			// Only written while flagB is set; otherwise a5ya0Il_daoQlmLGsZKglr keeps its value.
			a5ya0Il_daoQlmLGsZKglr = !flagA;
		}
		// KIPYcfLk6SlDIHKsSrZv_pm is messageText itself, so the old messageText is formatted into
		// formatText.
		messageText = string.Format(formatText, KIPYcfLk6SlDIHKsSrZv_pm);
		floatD = 4213f;
		floatD = 3038f;
		CYmnMz3D6E2x3ffn_xwPlvb89Kzi = 8120f;
		// Together with the later doubleA += doubleB, doubleA ends equal to the old doubleB.
		// Example: A=2, B=5 gives B=3, then A=5.
		doubleB -= doubleA;
		floatA = 5270f;
		floatD = 1484f;
		CYmnMz3D6E2x3ffn_xwPlvb89Kzi = 5994f;
		floatC = CYmnMz3D6E2x3ffn_xwPlvb89Kzi / floatA;
		flagD = flagB || flagD;
		doubleA += doubleB;
		// The toggle below makes flagC = (a5ya… || Fu2…) XOR (P1… && flagA).
		flagC = a5ya0Il_daoQlmLGsZKglr || Fu2KWok40SEYYWmkWyLY;
		if (P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7 && flagA) {
			flagC = !flagC;
		}
	}

	public void vZ1m95YnVlKZpGPcUkXf3Jq3lPE8lkO1() {
		// Integer division truncates toward zero (7/2 is 3, -7/2 is -3). A zero linkedCount throws
		// DivideByZeroException.
		JK0UBj79Fzd_Opu /= linkedCount;
		// Net effect: a5ya0Il_daoQlmLGsZKglr = !a5ya0Il_daoQlmLGsZKglr && flagD.
		if (flagD || a5ya0Il_daoQlmLGsZKglr) {
			a5ya0Il_daoQlmLGsZKglr = !a5ya0Il_daoQlmLGsZKglr;
		}
		messageText = suffixText + A1opsXApF9J5NhLpxx;
		KIPYcfLk6SlDIHKsSrZv_pm = A1opsXApF9J5NhLpxx;
		KIPYcfLk6SlDIHKsSrZv_pm = A1opsXApF9J5NhLpxx;
		// formatText is formatted with itself. Example: "{0}x" becomes "{0}xx", and suffixText
		// then becomes "{0}xxxx", because the property now returns the new value.
		formatText = string.Format(A1opsXApF9J5NhLpxx, A1opsXApF9J5NhLpxx);
		flagD = flagB || P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7;
		// Int product, which wraps on overflow.
		stepValue = U5pkrxbrtZKpllm12hXf6 * sumValue;
		floatA = CYmnMz3D6E2x3ffn_xwPlvb89Kzi + floatC;
		suffixText = string.Format(A1opsXApF9J5NhLpxx, A1opsXApF9J5NhLpxx);
		floatB += floatD;
	}

	public void PliNwi72DvZWxSns8dy() {
		doubleB = doubleA / doubleB;
		IhGgEA9g77Ydx9TdMd4u_2 = 79352;
		mQDdFVtZZ5pCRy4B4enljjqz3Nadd = 24167;
		stepValue = 42661;
		// B/B is 1 for any finite nonzero doubleB, so the product further down leaves doubleA
		// equal to doubleB.
		doubleA = doubleB / doubleB;
		// Sets the loop count that Bf3CVs_orvteTi3wNvAsSc2tcJHmm uses.
		HHjPYLLkMaiaqzW9q = JK0UBj79Fzd_Opu * rp0SQtPqxanEBTmCrnjznsh;
		// Float division by zero gives infinity or NaN, not an exception.
		CYmnMz3D6E2x3ffn_xwPlvb89Kzi = floatD / floatC;
		floatC = 8125f;
		floatD = 6476f;
		floatB = 3666f;
		floatA -= CYmnMz3D6E2x3ffn_xwPlvb89Kzi;
		productValue = JYjz4TNRTMIbsaGNGC5XIx0YmB;
		a7Ch0NFOYH_bppNumMe1ygzK70F66KHCs1P = JYjz4TNRTMIbsaGNGC5XIx0YmB;
		doubleA = doubleB * doubleA;
		if (flagA && P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7) {
			m21PIqKAWkpz = !m21PIqKAWkpz;
		}
	}

	public void tReo1m2LSII55AuxZKp() {
		doubleA = 5331d;
		doubleB = 4455d;
		doubleA = 8413d;
		// Net effect: flagC = !flagC && P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7.
		if (P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7 || flagC) {
			flagC = !flagC;
		}
		productValue = C2RKZW7QWS5P9fYC6v1W_kheGaSnDNzFfv1rVmH_ * ratioValue;
		// messageText is used as the format string and formatText as its argument.
		messageText = string.Format(KIPYcfLk6SlDIHKsSrZv_pm, formatText);
		if (Fu2KWok40SEYYWmkWyLY) {
			flagD = !flagD;
		}
		flagB = flagA && flagA;
		// Net effects of the two toggles: a5ya… = !a5ya… && m21…, and Fu2… = !Fu2… && m21….
		if (m21PIqKAWkpz || a5ya0Il_daoQlmLGsZKglr) {
			a5ya0Il_daoQlmLGsZKglr = !a5ya0Il_daoQlmLGsZKglr;
		}
		if (m21PIqKAWkpz || Fu2KWok40SEYYWmkWyLY) {
			Fu2KWok40SEYYWmkWyLY = !Fu2KWok40SEYYWmkWyLY;
		}
		// flagD ends as P1… && flagA, because flagB was just copied from flagA.
		flagD = P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7 && flagB;
		CYmnMz3D6E2x3ffn_xwPlvb89Kzi = floatD + floatB;
	}

	public void ouNLSwvjWHl87f_12X9mWysuKe3y3iIBDdjO() {
		// Net effect: flagA = flagA && !flagD.
		if (flagD) {
			flagA = !flagD;
		}
		floatA = CYmnMz3D6E2x3ffn_xwPlvb89Kzi * CYmnMz3D6E2x3ffn_xwPlvb89Kzi;
		doubleB = doubleA - doubleB;
		floatA = floatD / CYmnMz3D6E2x3ffn_xwPlvb89Kzi;
		// Reads m21PIqKAWkpz before the toggle below changes it. That toggle gives m21 = !m21 &&
		// P1….
		a5ya0Il_daoQlmLGsZKglr = m21PIqKAWkpz || a5ya0Il_daoQlmLGsZKglr;
		if (P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7 || m21PIqKAWkpz) {
			m21PIqKAWkpz = !m21PIqKAWkpz;
		}
		// Sets the starting value that the loop in NP8RUaqJ0bXkxmVUE2tBPNx2JmE counts up from.
		rp0SQtPqxanEBTmCrnjznsh = C2RKZW7QWS5P9fYC6v1W_kheGaSnDNzFfv1rVmH_ + KtnVJ1_qOJDvrXayBHmB9ZY_v;
		flagD = flagD && flagD;
		floatB = 3791f;
		floatC = 1860f;
		floatC = 2225f;
		doubleA = 4290d;
		doubleB = 9344d;
		doubleA = 64d;
	}

	public void T1N8kpVNVpfhYp8YrqWECCE8k9KawwJ0s8gleV() {
		if (P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7 && m21PIqKAWkpz) {
			Fu2KWok40SEYYWmkWyLY = !Fu2KWok40SEYYWmkWyLY;
		}
		doubleA = 3415d;
		doubleB = 4758d;
		doubleB = 8646d;
		// With the branch below, Fu2KWok40SEYYWmkWyLY ends as flagC && !flagB.
		Fu2KWok40SEYYWmkWyLY = flagD && flagC;
		if (flagC) {
			Fu2KWok40SEYYWmkWyLY = !flagB;
		}
		floatD = CYmnMz3D6E2x3ffn_xwPlvb89Kzi;
		floatD = CYmnMz3D6E2x3ffn_xwPlvb89Kzi;
		A1opsXApF9J5NhLpxx += A1opsXApF9J5NhLpxx;
		// Reads formatText after the doubling above. Example: formatText "ab" and messageText "c"
		// give "ababc".
		A1opsXApF9J5NhLpxx = formatText + KIPYcfLk6SlDIHKsSrZv_pm;
		doubleB = doubleB;
		doubleB = doubleB;
		floatC = floatD / floatB;
		fyGIAZtVEgdsfv1UsUZL0R = counterValue;
		baseValue = counterValue;
	}

	public void yzZv1LTWUPNGx3NBXMP3K1noXn968g() {
		doubleA = 4166d;
		doubleA = 6899d;
		doubleB = 4952d;
		// With these constants, doubleA is 11851 and doubleB becomes 4952 × 11851 = 58686152.
		doubleA += doubleB;
		if (flagD) {
			flagC = !flagA;
		}
		floatD /= floatC;
		// lTS4UTCZUF2LgOer2M31 later divides by sumValue.
		sumValue = JK0UBj79Fzd_Opu + XGQyWEYuQ5;
		floatB = floatA + floatB;
		messageText = suffixText + messageText;
		doubleB *= doubleA;
		floatC = floatD;
		floatC = floatD;
		IhGgEA9g77Ydx9TdMd4u_2 = IhGgEA9g77Ydx9TdMd4u_2;
		KtnVJ1_qOJDvrXayBHmB9ZY_v = IhGgEA9g77Ydx9TdMd4u_2;
	}

	public void Gwz5mQfpf2YJuobl() {
		doubleA = doubleB * doubleB;
		// Runs THG… times. Example: Stl… at 10 and three passes give 11, 12, 13 and add 36 to
		// runningTotal.
		for (int i = 0; i < THG1qZwZkZbujoyYUNcfTx9; i++) {
			Stl2yTC3WOJaNlA4H0r9XoX3 += 1;
			runningTotal += Stl2yTC3WOJaNlA4H0r9XoX3;
		}
		doubleA -= doubleA;
		flagA = flagA && flagA;
		// Reads THG… and fyGI… after the first loop, which changes neither. fyGI… is then the
		// count for the second loop.
		fDnZdNZLeV0TfZYch1bMel6 = THG1qZwZkZbujoyYUNcfTx9 * fyGIAZtVEgdsfv1UsUZL0R;
		doubleA = 4979d;
		doubleA = 5788d;
		doubleB = 6929d;
		doubleA = doubleB;
		doubleB = doubleB;
		doubleA = doubleB;
		doubleA = doubleB;
		for (int k = 0; k < fyGIAZtVEgdsfv1UsUZL0R; k++) {
			CGFv90mVzXONz35pSs6bezpE0fAm += 1;
			runningTotal += CGFv90mVzXONz35pSs6bezpE0fAm;
		}
		if (m21PIqKAWkpz && flagA) {
			a5ya0Il_daoQlmLGsZKglr = !a5ya0Il_daoQlmLGsZKglr;
		}
	}

	public void LoMu3fZTHS_n3O0bDSXD0ZimK3XoFavlbao6Wb() {
		// The condition is just P1…, so P1… ends false whatever its previous value.
		if (P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7 || P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7) {
			P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7 = !P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7;
		}
		floatD = floatA + floatA;
		KtnVJ1_qOJDvrXayBHmB9ZY_v = 78873;
		storedValue = 4731;
		HHjPYLLkMaiaqzW9q = 94739;
		// Uses floatB before it is set to 3368 further down.
		floatA += floatB;
		if (flagA && P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7) {
			flagD = !flagD;
		}
		floatB = 3368f;
		CYmnMz3D6E2x3ffn_xwPlvb89Kzi = 4644f;
		floatD = 1550f;
		suffixText = messageText;
		messageText = messageText;
		// This value sets the loop count in dnSg_SR7qHwUXCaCouOMGK1MXZTLXOT2byYlk8JS and
		// OAni05mR19NGNnawgZLhElXBkeMpQrkITZRguTZ, and is a divisor in MhH_ACTDgU9T and
		// CwTO_LlpO6Q47mus4C9J7U.
		JtnNYIhsjqZT9UcgI1oSF5VwcKXfqXzCgZ1 = 53632;
		hAz4K2sLki = 25461;
		counterValue = 44245;
		doubleA = doubleA;
		doubleB = doubleA;
		// suffixText, formatText and messageText all end equal to the messageText held on entry.
		formatText = messageText;
		KIPYcfLk6SlDIHKsSrZv_pm = messageText;
	}

	public void MhH_ACTDgU9T() {
		IhGgEA9g77Ydx9TdMd4u_2 = IFpXv4lDsvIRqg8LUmCDL4;
		// Set before the division below. A zero IFpXv4lDsvIRqg8LUmCDL4 therefore throws
		// DivideByZeroException there.
		THG1qZwZkZbujoyYUNcfTx9 = IFpXv4lDsvIRqg8LUmCDL4;
		stepValue = XhJYlSqXNA4oUa5_SmwNqkj / mQDdFVtZZ5pCRy4B4enljjqz3Nadd;
		if (flagA) {
			m21PIqKAWkpz = !a5ya0Il_daoQlmLGsZKglr;
		}
		// Reads hAz… before the next step overwrites it with IFp….
		a7Ch0NFOYH_bppNumMe1ygzK70F66KHCs1P = hAz4K2sLki / THG1qZwZkZbujoyYUNcfTx9;
		hAz4K2sLki = IFpXv4lDsvIRqg8LUmCDL4;
		fyGIAZtVEgdsfv1UsUZL0R = IFpXv4lDsvIRqg8LUmCDL4;
		floatB = floatD;
		floatB = floatD;
		doubleA = 4966d;
		doubleA = 1914d;
		doubleB = 7904d;
		// IFp… is replaced only after its old value has been copied into four fields.
		IFpXv4lDsvIRqg8LUmCDL4 = Stl2yTC3WOJaNlA4H0r9XoX3;
		KvgP86N56g1vI = Stl2yTC3WOJaNlA4H0r9XoX3;
		// Throws if JtnN… is zero. ratioValue is later a divisor in Kqo41yY643dph3bJ6m.
		ratioValue = sharedValue / JtnNYIhsjqZT9UcgI1oSF5VwcKXfqXzCgZ1;
		doubleA = doubleA;
		doubleB = doubleA;
	}

	public void dnSg_SR7qHwUXCaCouOMGK1MXZTLXOT2byYlk8JS() {
		stepValue = 64216;
		sharedValue = 9556;
		XGQyWEYuQ5 = 36765;
		floatD = 7609f;
		floatD = 6901f;
		CYmnMz3D6E2x3ffn_xwPlvb89Kzi = 649f;
		// Net effect: doubleA becomes the negated old doubleB. Example: A=3, B=4 gives B=7, then
		// A=-4.
		doubleB = doubleA + doubleB;
		doubleA -= doubleB;
		KIPYcfLk6SlDIHKsSrZv_pm = suffixText + suffixText;
		// Net effect: a5ya… = a5ya… && !flagB.
		if (a5ya0Il_daoQlmLGsZKglr) {
			a5ya0Il_daoQlmLGsZKglr = !flagB;
		}
		floatD = CYmnMz3D6E2x3ffn_xwPlvb89Kzi / floatD;
		// Runs JtnN… times. Example: counterValue at 0 and three passes add 6 to wYiy…. After
		// LoMu3fZTHS_n3O0bDSXD0ZimK3XoFavlbao6Wb sets the count to 53632, the sum can wrap.
		for (int i = 0; i < JtnNYIhsjqZT9UcgI1oSF5VwcKXfqXzCgZ1; i++) {
			counterValue++;
			wYiy9IQpQClzJouGjXTSqsKgud += counterValue;
		}
		A1opsXApF9J5NhLpxx = suffixText;
		formatText = suffixText;
		JYjz4TNRTMIbsaGNGC5XIx0YmB = fyGIAZtVEgdsfv1UsUZL0R - hAz4K2sLki;
	}

	public void x7qgYLNjZ0coC() {
		floatA = floatC;
		floatD = floatC;
		// floatD equals floatC here, so floatA is 1 for any finite nonzero floatC.
		floatA = floatD / floatC;
		doubleA *= doubleA;
		messageText = suffixText + A1opsXApF9J5NhLpxx;
		doubleB = doubleB;
		doubleB = doubleB;
		messageText = string.Format(formatText, suffixText);
		// KIPY… is the messageText just formatted, so the format is applied twice. Example: format
		// "<{0}>" with suffixText "s" gives "<s>", then "<<s>>".
		KIPYcfLk6SlDIHKsSrZv_pm = string.Format(formatText, KIPYcfLk6SlDIHKsSrZv_pm);
		floatD = 7463f;
		CYmnMz3D6E2x3ffn_xwPlvb89Kzi = 8247f;
		CYmnMz3D6E2x3ffn_xwPlvb89Kzi = 854f;
		floatB = floatA;
		CYmnMz3D6E2x3ffn_xwPlvb89Kzi = floatA;
		flagC = flagC && flagC;
	}

	public void grbAZsYyEPvuEZmMuvmWuq() {
		// Example: doubleB=2 gives A=1, then A=3, then B=5.
		doubleA = doubleB / doubleB;
		gecHoXKpYdTE5 = XhJYlSqXNA4oUa5_SmwNqkj / hAz4K2sLki;
		doubleA += doubleB;
		// This writes messageText, and formatText copies it next, so formatText becomes
		// Format(suffixText, old formatText).
		KIPYcfLk6SlDIHKsSrZv_pm = string.Format(suffixText, formatText);
		formatText = messageText;
		KIPYcfLk6SlDIHKsSrZv_pm = messageText;
		doubleB = doubleA + doubleB;
		// Net effect: flagA = !flagA && flagC. The next toggle reads this new flagA.
		if (flagC || flagA) {
			flagA = !flagA;
		}
		stepValue = productValue + D8kpRMftJXGgteacszeRyCmWY_3d437M_Z;
		if (flagA || flagC) {
			flagC = !flagC;
		}
		if (flagA) {
			flagB = !flagD;
		}
	}

	public void Kqo41yY643dph3bJ6m() {
		A1opsXApF9J5NhLpxx = formatText;
		KIPYcfLk6SlDIHKsSrZv_pm = formatText;
		// Throws DivideByZeroException when ratioValue is zero.
		gecHoXKpYdTE5 = sharedValue / ratioValue;
		doubleA += doubleB;
		CYmnMz3D6E2x3ffn_xwPlvb89Kzi = floatA * floatB;
		a5ya0Il_daoQlmLGsZKglr = Fu2KWok40SEYYWmkWyLY || flagD;
		A1opsXApF9J5NhLpxx = string.Format(suffixText, A1opsXApF9J5NhLpxx);
		P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7 = flagC || flagA;
		A1opsXApF9J5NhLpxx = KIPYcfLk6SlDIHKsSrZv_pm;
		A1opsXApF9J5NhLpxx = KIPYcfLk6SlDIHKsSrZv_pm;
		// doubleA was just set to A+B, so this leaves the negated original. Example: A=3, B=4
		// gives 7, then -3.
		doubleA = doubleB - doubleA;
		flagA = flagA || m21PIqKAWkpz;
	}

	public void mWhZIqKLjvuE7N6C4vIxuwtFgrRNtg8qX() {
		CYmnMz3D6E2x3ffn_xwPlvb89Kzi = floatC / floatA;
		// Example: A=2, B=5 gives B=3, then B=6, A=8, and finally A=64.
		doubleB -= doubleA;
		doubleB = doubleA * doubleB;
		mQDdFVtZZ5pCRy4B4enljjqz3Nadd = 80832;
		KtnVJ1_qOJDvrXayBHmB9ZY_v = 15094;
		U5pkrxbrtZKpllm12hXf6 = 86872;
		floatA = CYmnMz3D6E2x3ffn_xwPlvb89Kzi + floatD;
		floatA = 9913f;
		floatD = 6743f;
		floatC = 3243f;
		doubleA += doubleB;
		// Appends formatText to messageText.
		KIPYcfLk6SlDIHKsSrZv_pm += A1opsXApF9J5NhLpxx;
		if (a5ya0Il_daoQlmLGsZKglr && flagB) {
			P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7 = !P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7;
		}
		doubleA *= doubleA;
	}

	public void XLYup1i8A7zjXio_BL21F51OCNeVKgV1PlQQiVE0() {
		// messageText serves as both format and argument.
		KIPYcfLk6SlDIHKsSrZv_pm = string.Format(messageText, messageText);
		// Net effect: a5ya… = !a5ya… && P1….
		if (P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7 || a5ya0Il_daoQlmLGsZKglr) {
			a5ya0Il_daoQlmLGsZKglr = !a5ya0Il_daoQlmLGsZKglr;
		}
		flagB = P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7 || flagD;
		if (a5ya0Il_daoQlmLGsZKglr) {
			flagA = !flagB;
		}
		CYmnMz3D6E2x3ffn_xwPlvb89Kzi -= CYmnMz3D6E2x3ffn_xwPlvb89Kzi;
		// Throws when runningTotal is zero. QqzRn2iQcETfTJ sets runningTotal to 4026.
		ratioValue = wYiy9IQpQClzJouGjXTSqsKgud / runningTotal;
		if (flagA || P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7) {
			P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7 = !P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7;
		}
		A1opsXApF9J5NhLpxx = KIPYcfLk6SlDIHKsSrZv_pm + formatText;
		flagB = Fu2KWok40SEYYWmkWyLY && flagB;
		// Example: messageText "m", formatText "f", suffixText "s" give "mf", then "smf".
		formatText = suffixText + A1opsXApF9J5NhLpxx;
	}

	public void NP8RUaqJ0bXkxmVUE2tBPNx2JmE() {
		// Reads flagD before the next step may clear it.
		if (flagD || Fu2KWok40SEYYWmkWyLY) {
			Fu2KWok40SEYYWmkWyLY = !Fu2KWok40SEYYWmkWyLY;
		}
		if (flagD && P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7) {
			flagD = !flagD;
		}
		messageText = string.Format(suffixText, suffixText);
		// Runs fDn… times, stepping rp0… and adding each value to runningTotal. The sum then goes
		// into CpAkVVLh0OIZEAH.
		for (int i = 0; i < fDnZdNZLeV0TfZYch1bMel6; i++) {
			rp0SQtPqxanEBTmCrnjznsh += 1;
			runningTotal += rp0SQtPqxanEBTmCrnjznsh;
		}
		doubleB = doubleA * doubleB;
		a5ya0Il_daoQlmLGsZKglr = flagA || flagA;
		// flagD stays set only when P1… was false, so P1… ends false in every case.
		P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7 = flagD && P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7;
		CpAkVVLh0OIZEAH = rp0SQtPqxanEBTmCrnjznsh + fDnZdNZLeV0TfZYch1bMel6;
		messageText = string.Format(KIPYcfLk6SlDIHKsSrZv_pm, suffixText);
		doubleB /= doubleB;
	}

	public void meKOc7TQ30saxB773() {
		// sharedValue, read through D8kp…, must be nonzero.
		wgeQhZFjkZCc = KtnVJ1_qOJDvrXayBHmB9ZY_v / D8kpRMftJXGgteacszeRyCmWY_3d437M_Z;
		KIPYcfLk6SlDIHKsSrZv_pm = string.Format(formatText, formatText);
		doubleB = 8449d;
		doubleB = 8711d;
		doubleA = 898d;
		floatB = CYmnMz3D6E2x3ffn_xwPlvb89Kzi + floatB;
		messageText = KIPYcfLk6SlDIHKsSrZv_pm;
		A1opsXApF9J5NhLpxx = KIPYcfLk6SlDIHKsSrZv_pm;
		flagA = P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7 || Fu2KWok40SEYYWmkWyLY;
		if (Fu2KWok40SEYYWmkWyLY) {
			Fu2KWok40SEYYWmkWyLY = !flagD;
		}
		// Gives 898 × 8711 = 7822478.
		doubleB = doubleA * doubleB;
		suffixText = KIPYcfLk6SlDIHKsSrZv_pm;
		messageText = KIPYcfLk6SlDIHKsSrZv_pm;
		CYmnMz3D6E2x3ffn_xwPlvb89Kzi = floatD + floatB;
	}

	public void yKsRTf6njO68AsNcJTbwe1j7() {
		messageText = A1opsXApF9J5NhLpxx;
		suffixText = A1opsXApF9J5NhLpxx;
		suffixText = formatText + formatText;
		// Runs C2RK… times. Each pass adds the stepped stepValue to Stl….
		for (int i = 0; i < C2RKZW7QWS5P9fYC6v1W_kheGaSnDNzFfv1rVmH_; i++) {
			stepValue++;
			Stl2yTC3WOJaNlA4H0r9XoX3 += stepValue;
		}
		// The condition is just Fu2…, so Fu2… ends false.
		if (Fu2KWok40SEYYWmkWyLY || Fu2KWok40SEYYWmkWyLY) {
			Fu2KWok40SEYYWmkWyLY = !Fu2KWok40SEYYWmkWyLY;
		}
		messageText = suffixText + formatText;
		floatB = floatD / floatD;
		formatText = string.Format(A1opsXApF9J5NhLpxx, messageText);
		doubleA = doubleA;
		doubleA = doubleA;
		// Example: formatText "{0}" gives suffixText "{0}{0}" and messageText "{0}{0}{0}".
		// formatText stays "{0}{0}{0}", and messageText becomes six "{0}".
		messageText = string.Format(suffixText, messageText);
		floatC = floatD / CYmnMz3D6E2x3ffn_xwPlvb89Kzi;
	}

	public void FLosbLdUQeYYqUPHKHZTP9() {
		floatD = floatC * floatA;
		if (P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7) {
			flagD = !Fu2KWok40SEYYWmkWyLY;
		}
		for (int i = 0; i < THG1qZwZkZbujoyYUNcfTx9; i++) {
			stepValue++;
			runningTotal += stepValue;
		}
		// Replaces runningTotal. stepValue keeps the increments made by the loop.
		runningTotal = fyGIAZtVEgdsfv1UsUZL0R * rp0SQtPqxanEBTmCrnjznsh;
		suffixText = string.Format(KIPYcfLk6SlDIHKsSrZv_pm, messageText);
		doubleA /= doubleB;
		doubleA = doubleB;
		doubleB = doubleB;
		floatA = 4268f;
		CYmnMz3D6E2x3ffn_xwPlvb89Kzi = 7515f;
		floatC = 9624f;
		// Net effect: m21… = !m21… && flagA.
		if (flagA || m21PIqKAWkpz) {
			m21PIqKAWkpz = !m21PIqKAWkpz;
		}
		doubleA -= doubleA;
	}

	public void Q2NHwT_9xWQFecFLqGvwGhe() {
		// linkedCount becomes the divisor used by vZ1m95YnVlKZpGPcUkXf3Jq3lPE8lkO1.
		linkedCount = productValue;
		mQDdFVtZZ5pCRy4B4enljjqz3Nadd = productValue;
		stepValue = L7nOefs1GX1rsYWVdF8TfjoS5Ze;
		D8kpRMftJXGgteacszeRyCmWY_3d437M_Z = L7nOefs1GX1rsYWVdF8TfjoS5Ze;
		formatText = string.Format(messageText, A1opsXApF9J5NhLpxx);
		floatC = floatD;
		// Here floatC, CYmn…, floatB and floatD all end equal to the floatD held on entry.
		CYmnMz3D6E2x3ffn_xwPlvb89Kzi = floatD;
		doubleA /= doubleA;
		suffixText = messageText;
		KIPYcfLk6SlDIHKsSrZv_pm = messageText;
		doubleA = doubleB;
		doubleB = doubleB;
		floatB = CYmnMz3D6E2x3ffn_xwPlvb89Kzi;
		floatD = CYmnMz3D6E2x3ffn_xwPlvb89Kzi;
		// Net effect: flagA = !flagA && flagD.
		if (flagD || flagA) {
			flagA = !flagA;
		}
		doubleB /= doubleB;
	}

	public void r9Wgjkhv9txuiQgoFiSgf4ZY3MCCCyR() {
		flagA = a5ya0Il_daoQlmLGsZKglr || flagD;
		floatD = CYmnMz3D6E2x3ffn_xwPlvb89Kzi / floatC;
		if (flagB || Fu2KWok40SEYYWmkWyLY) {
			Fu2KWok40SEYYWmkWyLY = !Fu2KWok40SEYYWmkWyLY;
		}
		// With the branch below, flagA ends as a5ya… && !P1….
		flagA = flagB && a5ya0Il_daoQlmLGsZKglr;
		messageText = string.Format(messageText, suffixText);
		if (a5ya0Il_daoQlmLGsZKglr) {
			flagA = !P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7;
		}
		floatB = 159f;
		floatC = 2350f;
		floatB = 5091f;
		// Uses Fu2… after the toggle above.
		if (m21PIqKAWkpz) {
			P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7 = !Fu2KWok40SEYYWmkWyLY;
		}
		doubleA = doubleB - doubleA;
		KtnVJ1_qOJDvrXayBHmB9ZY_v = THG1qZwZkZbujoyYUNcfTx9;
		D8kpRMftJXGgteacszeRyCmWY_3d437M_Z = THG1qZwZkZbujoyYUNcfTx9;
	}

	public void QqzRn2iQcETfTJ() {
		if (flagA || m21PIqKAWkpz) {
			m21PIqKAWkpz = !m21PIqKAWkpz;
		}
		floatA = floatD / CYmnMz3D6E2x3ffn_xwPlvb89Kzi;
		floatC = floatB;
		CYmnMz3D6E2x3ffn_xwPlvb89Kzi = floatB;
		CGFv90mVzXONz35pSs6bezpE0fAm = 67978;
		L7nOefs1GX1rsYWVdF8TfjoS5Ze = 49140;
		runningTotal = 4026;
		// Uses m21… after the toggle at the start.
		Fu2KWok40SEYYWmkWyLY = m21PIqKAWkpz || flagC;
		flagB = m21PIqKAWkpz && P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7;
		doubleA *= doubleA;
		// floatC and CYmn… both equal floatB, so this doubles it, and the last step leaves the
		// negated original. Example: 3 becomes 6, then -3.
		floatB = floatC + CYmnMz3D6E2x3ffn_xwPlvb89Kzi;
		if (a5ya0Il_daoQlmLGsZKglr) {
			P1BiRDlkxNsmEp6tM89JgUtlZf7NDnX796FYy7 = !Fu2KWok40SEYYWmkWyLY;
		}
		floatB = CYmnMz3D6E2x3ffn_xwPlvb89Kzi - floatB;
	}

	public void CwTO_LlpO6Q47mus4C9J7U() {
		floatB = floatB;
		CYmnMz3D6E2x3ffn_xwPlvb89Kzi = floatB;
		flagC = flagD && m21PIqKAWkpz;
		// Gives 1 for finite nonzero floatB, so floatB later ends 0.
		CYmnMz3D6E2x3ffn_xwPlvb89Kzi /= CYmnMz3D6E2x3ffn_xwPlvb89Kzi;
		JYjz4TNRTMIbsaGNGC5XIx0YmB = sharedValue / JtnNYIhsjqZT9UcgI1oSF5VwcKXfqXzCgZ1;
		CYmnMz3D6E2x3ffn_xwPlvb89Kzi = CYmnMz3D6E2x3ffn_xwPlvb89Kzi;
		floatB = CYmnMz3D6E2x3ffn_xwPlvb89Kzi;
		// Integer division. sharedValue, read through D8kp…, must be nonzero.
		sumValue = KtnVJ1_qOJDvrXayBHmB9ZY_v / D8kpRMftJXGgteacszeRyCmWY_3d437M_Z;
		floatD = floatA + CYmnMz3D6E2x3ffn_xwPlvb89Kzi;
		floatA = 7338f;
		floatD = 6507f;
		floatC = 257f;
		floatB = CYmnMz3D6E2x3ffn_xwPlvb89Kzi - floatB;
		formatText = KIPYcfLk6SlDIHKsSrZv_pm + A1opsXApF9J5NhLpxx;
	}

	public void lTS4UTCZUF2LgOer2M31() {
		A1opsXApF9J5NhLpxx = KIPYcfLk6SlDIHKsSrZv_pm;
		formatText = KIPYcfLk6SlDIHKsSrZv_pm;
		// Throws when mQDd… is zero.
		mQDdFVtZZ5pCRy4B4enljjqz3Nadd = IhGgEA9g77Ydx9TdMd4u_2 / mQDdFVtZZ5pCRy4B4enljjqz3Nadd;
		XGQyWEYuQ5 = ratioValue * yxyRvrCRuDzjSWKLO0ENnvCoy0MhVpkHXeg2Y;
		JK0UBj79Fzd_Opu = yxyRvrCRuDzjSWKLO0ENnvCoy0MhVpkHXeg2Y;
		FIDaQblSvwefUxSsjkSexa2_YBadXwKCDMi = yxyRvrCRuDzjSWKLO0ENnvCoy0MhVpkHXeg2Y;
		// Net effect: flagB = !flagB && flagA.
		if (flagA || flagB) {
			flagB = !flagB;
		}
		CYmnMz3D6E2x3ffn_xwPlvb89Kzi = floatD + floatA;
		// Throws when sumValue is zero.
		JYjz4TNRTMIbsaGNGC5XIx0YmB = CGFv90mVzXONz35pSs6bezpE0fAm / sumValue;
		suffixText = messageText;
		formatText = messageText;
		doubleA /= doubleB;
		floatA = floatC;
		floatA = floatC;
	}

	public void OAni05mR19NGNnawgZLhElXBkeMpQrkITZRguTZ() {
		doubleA = doubleA;
		doubleB = doubleA;
		wYiy9IQpQClzJouGjXTSqsKgud = KvgP86N56g1vI;
		Stl2yTC3WOJaNlA4H0r9XoX3 = KvgP86N56g1vI;
		doubleA = doubleB + doubleB;
		// These two reads use KtnVJ1_qOJDvrXayBHmB9ZY_v before the loop below adds to it.
		IhGgEA9g77Ydx9TdMd4u_2 = counterValue + KtnVJ1_qOJDvrXayBHmB9ZY_v;
		wgeQhZFjkZCc = CGFv90mVzXONz35pSs6bezpE0fAm - KtnVJ1_qOJDvrXayBHmB9ZY_v;
		KIPYcfLk6SlDIHKsSrZv_pm = string.Format(suffixText, A1opsXApF9J5NhLpxx);
		doubleA = 6461d;
		doubleA = 7092d;
		doubleA = 3889d;
		A1opsXApF9J5NhLpxx = suffixText;
		formatText = suffixText;
		// Sets linkedCount to twice KvgP86N56g1vI.
		XPpaNvdevM_C6yS7UtBe9hf0iADEr8Jb4FIj = Stl2yTC3WOJaNlA4H0r9XoX3 + Stl2yTC3WOJaNlA4H0r9XoX3;
		// Example: FIDa… at 5 and two passes give 6 and 7, adding 13 to Ktn….
		for (int i = 0; i < JtnNYIhsjqZT9UcgI1oSF5VwcKXfqXzCgZ1; i++) {
			FIDaQblSvwefUxSsjkSexa2_YBadXwKCDMi += 1;
			KtnVJ1_qOJDvrXayBHmB9ZY_v += FIDaQblSvwefUxSsjkSexa2_YBadXwKCDMi;
		}
	}

	public void fH8LtqfMY6Xi_Ww9244qQAXp7TEFsrctcZgoK() {
		doubleB *= doubleB;
		A1opsXApF9J5NhLpxx = string.Format(KIPYcfLk6SlDIHKsSrZv_pm, A1opsXApF9J5NhLpxx);
		suffixText = messageText;
		KIPYcfLk6SlDIHKsSrZv_pm = messageText;
		doubleB = 2071d;
		doubleB = 6833d;
		doubleB = 1068d;
		flagC = flagB || m21PIqKAWkpz;
		// Example: doubleA=2 gives doubleB 1066, then doubleA 2132.
		doubleB -= doubleA;
		floatD -= floatB;
		Stl2yTC3WOJaNlA4H0r9XoX3 = 64802;
		// Sets the loop counts used by Bf3CVs_orvteTi3wNvAsSc2tcJHmm and Gwz5mQfpf2YJuobl.
		HHjPYLLkMaiaqzW9q = 81473;
		fyGIAZtVEgdsfv1UsUZL0R = 49805;
		formatText = messageText;
		formatText = messageText;
		doubleA *= doubleB;
	}

	public void QbnwYOUfMIyD0Xi45fPgTGqMAjy() {
		doubleB = doubleA - doubleA;
		counterValue = THG1qZwZkZbujoyYUNcfTx9 + wYiy9IQpQClzJouGjXTSqsKgud;
		a5ya0Il_daoQlmLGsZKglr = m21PIqKAWkpz && flagD;
		for (int i = 0; i < fyGIAZtVEgdsfv1UsUZL0R; i++) {
			IhGgEA9g77Ydx9TdMd4u_2 += 1;
			productValue += IhGgEA9g77Ydx9TdMd4u_2;
		}
		// Runs after the first loop, which used fyGI… as its count. This loop then adds to fyGI…,
		// so swapping the loops changes the first loop's length.
		for (int j = 0; j < C2RKZW7QWS5P9fYC6v1W_kheGaSnDNzFfv1rVmH_; j++) {
			a7Ch0NFOYH_bppNumMe1ygzK70F66KHCs1P += 1;
			fyGIAZtVEgdsfv1UsUZL0R += a7Ch0NFOYH_bppNumMe1ygzK70F66KHCs1P;
		}
		U5pkrxbrtZKpllm12hXf6 = 86768;
		XGQyWEYuQ5 = 8835;
		L7nOefs1GX1rsYWVdF8TfjoS5Ze = 77729;
		flagA = flagD || flagB;
		IFpXv4lDsvIRqg8LUmCDL4 = linkedCount;
		wgeQhZFjkZCc = linkedCount;
		doubleB -= doubleB;
		doubleA = doubleA;
		doubleA = doubleA;
	}
}
