/*
 * Animates a cell's tentacle visuals by setting the Animator "active" flag on each piece.
 * MaxTentacle is 2 or 3, depending on the count passed to OnLevelChangeCell. Every frame, the
 * number of free tentacles (MaxTentacle minus those out) decides which idle pieces show.
 * ExtractAnimation claims one of three base slots tracked in registed, ReturnAnimation releases
 * it, and both keep presenttentacler in step.
 */
using UnityEngine;
using System.Collections.Generic;

public class Angry : MonoBehaviour
{
    public GameObject randomrotation;
    int MaxTentacle;
    int presenttentacler = 0;// 현저가지고있는 촉수   
    int availableTentacle;
    public List<GameObject> tentaclers = new List<GameObject>();
    public GameObject[] tentaclerbases = new GameObject[3];
    public GameObject[] tentacleridle = new GameObject[3];
    bool[] registed = new bool[3];
    public int AvailableTentacle
    {
        set
        {
            // The idle display is redone only when the free count changes, not every frame.
            if (availableTentacle != value)
            {
                DoIdleAnimation(value);
            }
            availableTentacle = value;
        }
        get
        {
            return availableTentacle;
        }

    }
    void DoIdleAnimation(int freeCount)
    {
        if (freeCount == 0)
        {
            for (int i = 0; i < 3; i++)
            {
                SetActiveWithAnimation(tentacleridle[i],false);
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                // The first freeCount idle pieces are shown. With freeCount 2, pieces 0 and 1
                // show, piece 2 hides, and piece 1 turns to 180 degrees.
                if (i + 1 <= freeCount)
                {
                    SetActiveWithAnimation(tentacleridle[i],true);
                }
                else
                {
                    SetActiveWithAnimation(tentacleridle[i], false);
                }
            }
            // With only two tentacles, the third idle piece stays hidden.
            if (MaxTentacle < 3)
            {
                SetActiveWithAnimation(tentacleridle[2],false);
            }
            
        }
        if (freeCount == 2)
        {
            tentacleridle[1].transform.localRotation=Quaternion.Euler(0,0,180);
        }
        else if(freeCount==3)
        {
            tentacleridle[1].transform.localRotation = Quaternion.Euler(0, 0, 120);
        }
        
    }

    void Start()
    {
        OnLevelChangeCell(gameObject.GetComponent<ActiveCell>().GetAvailableTentaclerCount());
        presenttentacler = 0;
        SetActiveWithAnimation(tentaclerbases[0],false);
        SetActiveWithAnimation( tentaclerbases[1],false);
        SetActiveWithAnimation(tentaclerbases[2],false);
        
        SetActiveWithAnimation(tentacleridle[0],true);
        SetActiveWithAnimation(tentacleridle[1],true);
        if (MaxTentacle == 3)
        {
            SetActiveWithAnimation(tentacleridle[2],true);
        }
        else
        {
            SetActiveWithAnimation(tentacleridle[2],false);
        }

        // The int overload of Random.Range excludes its upper bound, so the angle is a whole
        // number from 0 to 358.
        float x=UnityEngine.Random.Range(0,359);
        randomrotation.transform.localRotation = Quaternion.Euler(0, 0, x);
    }
    void Update()
    {
        AvailableTentacle = MaxTentacle- presenttentacler;

    }
    void ExtractAnimation(object[] objs)
    {
        // objs carries the tentacle GameObject and the angle in degrees for its base.
        GameObject tentacle = (GameObject)objs[0];
        float angle = (float)objs[1];
        tentaclers.Add(tentacle);
        // Takes the first unclaimed base slot and stores it on the tentacle's Tentacler, so
        // ReturnAnimation can find it later.
        if (!registed[0])
        {
            SetActiveWithAnimation(tentaclerbases[0],true);
            tentacle.GetComponent<Tentacler>().tentaclebase = tentaclerbases[0];
            registed[0] = true;
        }
        else if (!registed[1])
        {
            SetActiveWithAnimation(tentaclerbases[1],true);
            tentacle.GetComponent<Tentacler>().tentaclebase = tentaclerbases[1];
            registed[1] = true;
        }
        else if (!registed[2])
        {
            SetActiveWithAnimation(tentaclerbases[2],true);
            tentacle.GetComponent<Tentacler>().tentaclebase = tentaclerbases[2];
            registed[2] = true;
        }
        presenttentacler++;
        tentacle.GetComponent<Tentacler>().tentaclebase.transform.localRotation = Quaternion.Euler(0, 0, angle);
    }
    void ReturnAnimation(GameObject tentacle)
    {
        if (tentacle.GetComponent<Tentacler>().tentaclebase == tentaclerbases[0])
        {
            SetActiveWithAnimation(tentaclerbases[0],false);
            registed[0] = false;
        }
        else if (tentacle.GetComponent<Tentacler>().tentaclebase == tentaclerbases[1])
        {
            SetActiveWithAnimation(tentaclerbases[1],false);
            registed[1] = false;
        }
        else if (tentacle.GetComponent<Tentacler>().tentaclebase == tentaclerbases[2])
        {
            SetActiveWithAnimation(tentaclerbases[2],false);
            registed[2] = false;
        }
        presenttentacler--;
        tentacle.GetComponent<Tentacler>().tentaclebase = null;
        tentaclers.Remove(tentacle);
    }


        /// <summary>
        /// A count of 3 frees the third slot; any other count marks it as claimed, so
        /// ExtractAnimation never uses it.
        /// </summary>
        void OnLevelChangeCell(int l)
        {
            if (l == 3)
            {
                registed[2] = false;
                SetActiveWithAnimation(tentaclerbases[2],false);
            MaxTentacle=3;
            }
            else
            {
                registed[2] = true;
            MaxTentacle=2;
            }
            

        }

    private void SetActiveWithAnimation(GameObject go, bool on)
    {
        // go must have an Animator component.
        go.GetComponent<Animator>().SetBool("active", on);
    }
}
