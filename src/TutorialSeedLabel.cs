/*
 * Awake binds chloryLabel to target and mivoliaLabel to target2, each falling back to this object,
 * and writes their starting texts. After that, each Show method overwrites its label with a fixed
 * number. Awake must run before any Show method, because the labels are only looked up there.
 */
using UnityEngine;

/// <summary>
/// Two counters driven by animation events. Each ChloryShowN or MivoliaShowN method sets its label
/// to N.
/// </summary>
public class TutorialSeedLabel : MonoBehaviour {
	
	/// <summary>
	/// When both targets fall back to this object, both fields hold the same UILabel, and the two
	/// counters overwrite each other's text.
	/// </summary>
	UILabel chloryLabel;
	UILabel mivoliaLabel;
	public	GameObject	target;
	/// <summary>
	/// Shown until the first ChloryShow call. The text is not checked to be a number.
	/// </summary>
	public  string firstNumber1;
	
	public	GameObject	target2;
	/// <summary>
	/// Shown until the first MivoliaShow call.
	/// </summary>
	public  string firstNumber2;
	
	void Awake(){
		if (target == null){
			target = gameObject;
		}
		// There is no null check, so the target must carry a UILabel.
		chloryLabel = target.GetComponent<UILabel>();
		chloryLabel.text = firstNumber1;

		if (target2 == null){
			target2 = gameObject;
		}
		mivoliaLabel = target2.GetComponent<UILabel>();
		mivoliaLabel.text = firstNumber2;
	}

	/// <summary>
	/// The methods take no argument, so each value needs its own method. They keep no count, so
	/// they can be called in any order.
	/// </summary>
	void ChloryShow30(){
		chloryLabel.text = "30";
	}
	void ChloryShow29(){
		chloryLabel.text = "29";
	}
	void ChloryShow28(){
		chloryLabel.text = "28";
	}
	void ChloryShow27(){
		chloryLabel.text = "27";
	}
	void ChloryShow26(){
		chloryLabel.text = "26";
	}
	void ChloryShow25(){
		chloryLabel.text = "25";
	}
	void ChloryShow24(){
		chloryLabel.text = "24";
	}
	void ChloryShow23(){
		chloryLabel.text = "23";
	}
	void ChloryShow22(){
		chloryLabel.text = "22";
	}
	void ChloryShow21(){
		chloryLabel.text = "21";
	}
	void ChloryShow20(){
		chloryLabel.text = "20";
	}
	void ChloryShow19(){
		chloryLabel.text = "19";
	}
	void ChloryShow18(){
		chloryLabel.text = "18";
	}
	void ChloryShow17(){
		chloryLabel.text = "17";
	}
	void ChloryShow16(){
		chloryLabel.text = "16";
	}
	void ChloryShow15(){
		chloryLabel.text = "15";
	}
	void ChloryShow14(){
		chloryLabel.text = "14";
	}
	void ChloryShow13(){
		chloryLabel.text = "13";
	}
	void ChloryShow12(){
		chloryLabel.text = "12";
	}
	void ChloryShow11(){
		chloryLabel.text = "11";
	}
	void ChloryShow10(){
		chloryLabel.text = "10";
	}
	void ChloryShow9(){
		chloryLabel.text = "9";
	}
	void ChloryShow8(){
		chloryLabel.text = "8";
	}
	void ChloryShow7(){
		chloryLabel.text = "7";
	}
	void ChloryShow6(){
		chloryLabel.text = "6";
	}
	void ChloryShow5(){
		chloryLabel.text = "5";
	}
	void ChloryShow4(){
		chloryLabel.text = "4";
	}
	void ChloryShow3(){
		chloryLabel.text = "3";
	}
	void ChloryShow2(){
		chloryLabel.text = "2";
	}
	void ChloryShow1(){
		chloryLabel.text = "1";
	}

	/// <summary>
	/// Same pattern as the Chlory methods, writing to mivoliaLabel.
	/// </summary>
	void MivoliaShow30(){
		mivoliaLabel.text = "30";
	}
	void MivoliaShow29(){
		mivoliaLabel.text = "29";
	}
	void MivoliaShow28(){
		mivoliaLabel.text = "28";
	}
	void MivoliaShow27(){
		mivoliaLabel.text = "27";
	}
	void MivoliaShow26(){
		mivoliaLabel.text = "26";
	}
	void MivoliaShow25(){
		mivoliaLabel.text = "25";
	}
	void MivoliaShow24(){
		mivoliaLabel.text = "24";
	}
	void MivoliaShow23(){
		mivoliaLabel.text = "23";
	}
	void MivoliaShow22(){
		mivoliaLabel.text = "22";
	}
	void MivoliaShow21(){
		mivoliaLabel.text = "21";
	}
	void MivoliaShow20(){
		mivoliaLabel.text = "20";
	}
	void MivoliaShow19(){
		mivoliaLabel.text = "19";
	}
	void MivoliaShow18(){
		mivoliaLabel.text = "18";
	}
	void MivoliaShow17(){
		mivoliaLabel.text = "17";
	}
	void MivoliaShow16(){
		mivoliaLabel.text = "16";
	}
	void MivoliaShow15(){
		mivoliaLabel.text = "15";
	}
	void MivoliaShow14(){
		mivoliaLabel.text = "14";
	}
	void MivoliaShow13(){
		mivoliaLabel.text = "13";
	}
	void MivoliaShow12(){
		mivoliaLabel.text = "12";
	}
	void MivoliaShow11(){
		mivoliaLabel.text = "11";
	}
	void MivoliaShow10(){
		mivoliaLabel.text = "10";
	}
	void MivoliaShow9(){
		mivoliaLabel.text = "9";
	}
	void MivoliaShow8(){
		mivoliaLabel.text = "8";
	}
	void MivoliaShow7(){
		mivoliaLabel.text = "7";
	}
	void MivoliaShow6(){
		mivoliaLabel.text = "6";
	}
	void MivoliaShow5(){
		mivoliaLabel.text = "5";
	}
	void MivoliaShow4(){
		mivoliaLabel.text = "4";
	}
	void MivoliaShow3(){
		mivoliaLabel.text = "3";
	}
	void MivoliaShow2(){
		mivoliaLabel.text = "2";
	}
	void MivoliaShow1(){
		mivoliaLabel.text = "1";
	}
	/// <summary>
	/// Only the Mivolia counter has a method for 0.
	/// </summary>
	void MivoliaShow0(){
		mivoliaLabel.text = "0";
	}
}
