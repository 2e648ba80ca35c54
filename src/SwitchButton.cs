/*
 * Drives a board mechanism from a tentacle link. When the link count goes from zero to one, it
 * shows the sprite's "_on" variant and sends OnPlay to every Movement the GameBoard holds under
 * this switch's id, playing at most one break sound and one move sound for wall movements. When
 * the count falls to zero, it restores the sprite and sends OnStop. If a breaking wall was
 * triggered, the linking Tentacler is sent back shortly afterwards, and the switch is unlinked and
 * moved aside.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwitchButton : LinkHole
{

    /// <summary>
    /// Count of current links. Only the step from zero to one starts the movements.
    /// </summary>
    public int linekdCount = 0;

    public tk2dSprite sprite;
    /// <summary>
    /// Off-state sprite name, read in Start. Appending "_on" gives the linked sprite.
    /// </summary>
    public string spriteName;
    public AudioClip soundSwitchLinked;
    public AudioClip soundMove;
    public AudioClip soundBreak;
    /// <summary>
    /// Key passed to GameBoard.GetMovementsById to pick the movements this switch drives.
    /// </summary>
    public int id = -1;

    /// <summary>
    /// Stored by OnLinked and read by the delayed ReturnTentacler call.
    /// </summary>
    Tentacler returningTentacler;

    void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    void Start()
    {
        base.Start();

        // Read after base.Start so the current sprite definition supplies the off-state name.
        spriteName = sprite.GetCurrentSpriteDef().name;
    }

    protected void jyOnMouseOver(Vector3 pos)
    {
        gameObject.SendMessage("OnSelect");
    }
    protected void jyOnMouseExit(Vector3 pos)
    {
        gameObject.SendMessage("OnUnselect");
    }

    // Called when linked with other item
    protected override void OnLinked(GameObject obj)
    {
        linekdCount++;

        // Further links only raise the count, since the movements are already playing.
        if (linekdCount == 1)
        {

            // play sound
            if (soundSwitchLinked != null)
            {
                AudioManager.instance.PlayEffect(soundSwitchLinked);
            }

            bool bPlayBreakSound = false;
            bool bPlayMoveSound = false;

            sprite.spriteId = sprite.GetSpriteIdByName(spriteName + "_on");

            // find move component which has same id
            List<Movement> movements = GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>().GetMovementsById(id);
            foreach (Movement mv in movements)
            {
                if (mv != null)
                {
                    mv.SendMessage("OnPlay", SendMessageOptions.DontRequireReceiver);

                    // The flag limits the break sound to one play, even when several breaking
                    // walls share the id.
                    if (!bPlayBreakSound && mv.gameObject.name.Contains("Wall") && mv.type == Movement.Type.BREAK)
                    {
                        bPlayBreakSound = true;

                        if (soundBreak != null)
                        {
                            AudioManager.instance.PlayEffect(soundBreak);
                        }
                    }

                    if (!bPlayMoveSound && mv.gameObject.name.Contains("Wall") && mv.type == Movement.Type.LATCH)
                    {
                        bPlayMoveSound = true;

                        if (soundMove != null)
                        {
                            AudioManager.instance.PlayEffect(soundMove);
                        }
                    }
                }
            }

            if (bPlayBreakSound == true)
            {
                returningTentacler = obj.GetComponent<Tentacler>();
                // The return runs 0.1 seconds later through Invoke, not inside this call.
                Invoke("ReturnTentacler", 0.1f);
            }
        }

        // TUTORIAL
        GameObject.FindGameObjectWithTag("TutorialManager").SendMessage("OnTutorialEvent", "l(" + obj.GetComponent<Tentacler>().parentCell.GetComponent<LinkHole>().tID + "->" + gameObject.GetComponent<LinkHole>().tID + ")");
    }

    void ReturnTentacler()
    {
        if (returningTentacler != null)
        {
            returningTentacler.state = Tentacler.State.RETURNING;
        }

        // Unlinking here lowers the count, normally back to zero, so the movements receive OnStop.
        OnUnlinked(returningTentacler.gameObject);

        gameObject.transform.position = new Vector3(-3f, -3f, 0f);
    }

    protected override void OnUnlinked(GameObject obj)
    {

        linekdCount--;

        // Using <= means the movements still stop if unlinks ever outnumber links.
        if (linekdCount <= 0)
        {
            // change sprite
            sprite.spriteId = sprite.GetSpriteIdByName(spriteName);

            // find move component which has same id
            bool bPlayMoveSound = false;
            List<Movement> movements = GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>().GetMovementsById(id);
            foreach (Movement mv in movements)
            {
                if (mv != null)
                {
                    mv.SendMessage("OnStop", SendMessageOptions.DontRequireReceiver);

                    if (!bPlayMoveSound && mv.gameObject.name.Contains("Wall") && mv.type == Movement.Type.LATCH)
                    {
                        bPlayMoveSound = true;

                        if (soundMove != null)
                        {
                            AudioManager.instance.PlayEffect(soundMove);
                        }
                    }
                }
            }
        }
    }

	/// <summary>
	/// Empty override, so injecting a seed has no effect on a switch.
	/// </summary>
	public override void OnInjectSeed ( object[] aParam )
	{
	}
}
