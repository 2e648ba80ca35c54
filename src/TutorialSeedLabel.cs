using UnityEngine;

/// <summary>
/// Two counters driven by animation events. Each ChloryShowN or MivoliaShowN method sets its label
/// to N.
/// </summary>
public class TutorialSeedLabel : MonoBehaviour {
	
	UILabel Seed;
	UILabel Seed2;
	public	GameObject	target;
	public  string firstNumber1;
	
	public	GameObject	target2;
	public  string firstNumber2;
	
	void Awake(){
		if (target == null){
			// When there is no target, both labels resolve to this object's UILabel. The second
			// text then overwrites the first.
			target = gameObject;
		}
		Seed = target.GetComponent<UILabel>();
		Seed.text = firstNumber1;

		if (target2 == null){
			target2 = gameObject;
		}
		Seed2 = target2.GetComponent<UILabel>();
		Seed2.text = firstNumber2;
	}

	void ChloryShow30(){
		Seed.text = "30";
	}
	void ChloryShow29(){
		Seed.text = "29";
	}
	void ChloryShow28(){
		Seed.text = "28";
	}
	void ChloryShow27(){
		Seed.text = "27";
	}
	void ChloryShow26(){
		Seed.text = "26";
	}
	void ChloryShow25(){
		Seed.text = "25";
	}
	void ChloryShow24(){
		Seed.text = "24";
	}
	void ChloryShow23(){
		Seed.text = "23";
	}
	void ChloryShow22(){
		Seed.text = "22";
	}
	void ChloryShow21(){
		Seed.text = "21";
	}
	void ChloryShow20(){
		Seed.text = "20";
	}
	void ChloryShow19(){
		Seed.text = "19";
	}
	void ChloryShow18(){
		Seed.text = "18";
	}
	void ChloryShow17(){
		Seed.text = "17";
	}
	void ChloryShow16(){
		Seed.text = "16";
	}
	void ChloryShow15(){
		Seed.text = "15";
	}
	void ChloryShow14(){
		Seed.text = "14";
	}
	void ChloryShow13(){
		Seed.text = "13";
	}
	void ChloryShow12(){
		Seed.text = "12";
	}
	void ChloryShow11(){
		Seed.text = "11";
	}
	void ChloryShow10(){
		Seed.text = "10";
	}
	void ChloryShow9(){
		Seed.text = "9";
	}
	void ChloryShow8(){
		Seed.text = "8";
	}
	void ChloryShow7(){
		Seed.text = "7";
	}
	void ChloryShow6(){
		Seed.text = "6";
	}
	void ChloryShow5(){
		Seed.text = "5";
	}
	void ChloryShow4(){
		Seed.text = "4";
	}
	void ChloryShow3(){
		Seed.text = "3";
	}
	void ChloryShow2(){
		Seed.text = "2";
	}
	void ChloryShow1(){
		Seed.text = "1";
	}

	void MivoliaShow30(){
		Seed2.text = "30";
	}
	void MivoliaShow29(){
		Seed2.text = "29";
	}
	void MivoliaShow28(){
		Seed2.text = "28";
	}
	void MivoliaShow27(){
		Seed2.text = "27";
	}
	void MivoliaShow26(){
		Seed2.text = "26";
	}
	void MivoliaShow25(){
		Seed2.text = "25";
	}
	void MivoliaShow24(){
		Seed2.text = "24";
	}
	void MivoliaShow23(){
		Seed2.text = "23";
	}
	void MivoliaShow22(){
		Seed2.text = "22";
	}
	void MivoliaShow21(){
		Seed2.text = "21";
	}
	void MivoliaShow20(){
		Seed2.text = "20";
	}
	void MivoliaShow19(){
		Seed2.text = "19";
	}
	void MivoliaShow18(){
		Seed2.text = "18";
	}
	void MivoliaShow17(){
		Seed2.text = "17";
	}
	void MivoliaShow16(){
		Seed2.text = "16";
	}
	void MivoliaShow15(){
		Seed2.text = "15";
	}
	void MivoliaShow14(){
		Seed2.text = "14";
	}
	void MivoliaShow13(){
		Seed2.text = "13";
	}
	void MivoliaShow12(){
		Seed2.text = "12";
	}
	void MivoliaShow11(){
		Seed2.text = "11";
	}
	void MivoliaShow10(){
		Seed2.text = "10";
	}
	void MivoliaShow9(){
		Seed2.text = "9";
	}
	void MivoliaShow8(){
		Seed2.text = "8";
	}
	void MivoliaShow7(){
		Seed2.text = "7";
	}
	void MivoliaShow6(){
		Seed2.text = "6";
	}
	void MivoliaShow5(){
		Seed2.text = "5";
	}
	void MivoliaShow4(){
		Seed2.text = "4";
	}
	void MivoliaShow3(){
		Seed2.text = "3";
	}
	void MivoliaShow2(){
		Seed2.text = "2";
	}
	void MivoliaShow1(){
		Seed2.text = "1";
	}
	/// <summary>
	/// Only the Mivolia counter has a method for 0.
	/// </summary>
	void MivoliaShow0(){
		Seed2.text = "0";
	}
}
