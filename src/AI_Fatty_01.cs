/*
 * Decides, on each call, what one cell's tentaclers do next. GoAI first asks CellAI for the
 * situation: cells already targeted, tentaclers heading here split into attack and supply, this
 * cell's own tentaclers split by role, and reachable candidate cells (incoming attackers, enemy
 * cells, neutral cells, idle allies), each filtered and sorted. It then branches on incoming
 * attackers against incoming supply and, inside that, on seed-count bands, issuing SetReturn,
 * CutDistance and SetTarget through CellAI. Trims in the defensive band up to 60 seeds are also
 * reported to Mission.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 太り君
/// </summary>
public class AI_Fatty_01 : IAIBase
{
	public AI_Fatty_01 ()
	{
	}

	public void GoAI(CellBase thisCell, CellAI ai) {
		int seed = ai.GetSeed(thisCell); //種の数
		float seedDistance = ai.GetSeedDistance (thisCell); //一つの種の根と根を隔てる距離
		// With seed 20 and seedDistance 0.5 this is (20 - 5) * 0.5 = 7.5; at 5 seeds or fewer it
		// is zero or negative.
		float maxRange = (seed - 5) * seedDistance; //今の種の数で作れる最大距離

		//状況確認
		List<CellBase> allTarget = ai.GetAllTargets (thisCell); //自陣で任務をしているセルたち
		List<Tentacler> allTargetTo = ai.GetAllTargetTo (thisCell); //自陣に向かっているものたち

		List<Tentacler> allTargetAttackTo = ai.FilterAttack(allTargetTo); //自陣に攻めてくるものたち
		List<Tentacler> allTargetSupplyTo = ai.FilterSupply(allTargetTo); //自陣を通り過ぎる補給

		List<Tentacler> allTentaclers = ai.GetAllTentaclers (thisCell); //自陣の上陸部隊すべて
		List<Tentacler> allSupply = ai.FilterSupply(allTentaclers); //補給
		List<Tentacler> toNeutral = ai.FilterTargetTribe(allTentaclers, CellBase.Tribe.NEUTRALITY); //自動対応
		List<Tentacler> allOnlyAttack = ai.FilterOnlyAttack(allTentaclers); //攻撃専用上陸部隊
		List<CellBase> riskSupplyTarget = ai.TentaclersToTargetCells (allSupply); //持ち帰りたい補給の目標地点
		ai.SortRisk (riskSupplyTarget, false); //危険度順に並び換え(安全順)



		List<Tentacler> onlyAttackTo = ai.FilterOnlyAttack (allTargetAttackTo); //攻撃目的で向かってくるもの
		List<CellBase> toEnemy = ai.TentaclersToCells (onlyAttackTo); //攻撃目的で向かってくるもののいるセル
		// Only this list uses seed - 1 instead of maxRange, so incoming attackers are answered
		// from farther off: seed 20 and seedDistance 0.5 give 9.5 against 7.5.
		toEnemy = ai.FilterReachable (thisCell, toEnemy, (seed - 1) * seedDistance); //届く距離のものに絞る
		ai.SortDistance (thisCell, toEnemy); //距離順に並び換え(近い順)

		List<CellBase> freeEnemy = ai.Difference (ai.GetAllEnemyCells (thisCell), allTarget); //だれかがいるのもいないのも
		freeEnemy = ai.FilterReachable (thisCell, freeEnemy, maxRange); //届く範囲に抽出
		ai.SortRisk (freeEnemy, true); //危険度順に並び換え(危険順)

		List<CellBase> free = ai.Difference (ai.GetAllNeuCells (), allTarget); //中立地帯
		free = ai.FilterReachable (thisCell, free, maxRange); //届く範囲に抽出
		ai.SortDistance (thisCell, free); //距離順に並び換え(近い順)

		List<CellBase> allSupplier = ai.TentaclersToCells (allTargetSupplyTo); //持ってきてもらう、補給
		// Idle allies exclude cells already targeted and cells whose supply passes here; their
		// reach uses seed - 10, so seed 20 and seedDistance 0.5 give 5.
		List<CellBase> safe = ai.Difference (ai.GetAllAlly (thisCell), allTarget); //待機中の目的のない自陣
		safe = ai.Difference (safe, allSupplier); //補給先は除く
		safe = ai.FilterReachable (thisCell, safe, (seed - 10) * seedDistance); //届く範囲に抽出
		ai.SortDistance (thisCell, safe); //距離順に並び換え(近い順)

		// Null means no tentacler can be sent now; every SetTarget below checks it, while returns
		// and trims do not.
		Tentacler available = ai.GetAvailableTentacler (thisCell); //上陸部隊を準備

		// A tie, including no incoming tentaclers at all, stays in this defensive branch.
		if (allTargetAttackTo.Count <= allTargetSupplyTo.Count) { //防
			if (seed < 1) { //ワープ時 全部帰還
				ai.SetReturn (allTentaclers);
			} else if (seed > 1 && seed <= 5) { //落下時 攻撃しない
				if (allSupply.Count > 0) {
					ai.SetReturn (allSupply);
				} else if (toNeutral.Count > 0) {
					ai.SetReturn (toNeutral);
				}
			} else if (seed > 5 && seed <= 60) { //初動から生き残り
				// After SortRisk(..., false) only the tentacler to the first cell of
				// riskSupplyTarget is returned, and only if that cell's risk is below -1.5; above
				// 60 seeds the bar is -2.
				if (allSupply.Count > 0 && ai.GetRisk(riskSupplyTarget[0]) < - 1.5f) {
					ai.SetReturn(ai.GetTentacler(thisCell, riskSupplyTarget[0]));
				}

				// Trimming in this band waits until the cell holds more than 40 seeds.
				if (seed > 40 && allOnlyAttack.Count > 0) { //餓死寸前：攻撃以外を余裕で触手を切る
					foreach (Tentacler one in allOnlyAttack) {
						// A linked attack is trimmed when the target holds fewer seeds than the
						// link's length in seed units plus 5. For example, distance 10,
						// seedDistance 1 and target seed 4 gives 4 < 15. The cut is made at 10 - (4 +
						// 2) * 1 = 4, so this side keeps a length of 4 and the other 6 are cut off.
						if (ai.GetTentaclerState(one) == Tentacler.State.LINKED
							&& ai.GetSeed(ai.GetTargetCell(one)) < ai.GetTentaclerDistance(one) / seedDistance + 5
							) {
							ai.CutDistance (one, ai.GetTentaclerDistance(one)-(ai.GetSeed(ai.GetTargetCell(one))+2)*seedDistance);
							// The Mission component is looked up by tag on every trim, so an
							// active object tagged Mission carrying it must be in the scene
							// whenever a trim happens here.
							GameObject.FindGameObjectWithTag("Mission").GetComponent<Mission>().EnemyCut(ai.GetTargetCell(one));
						}
					}
				}

				// The else-if chain issues at most one SetTarget: incoming attacker, then enemy
				// cell, then neutral cell, then idle ally, each taking the first entry of its
				// sorted list.
				if (available != null && toEnemy.Count > 0) {
					ai.SetTarget (thisCell, toEnemy[0]);
				} else if (available != null && freeEnemy.Count > 0) {
					ai.SetTarget (thisCell, freeEnemy [0]);
				} else if (available != null && free.Count > 0) {
					ai.SetTarget (thisCell, free [0]);
				} else if (available != null && safe.Count > 0 && ai.GetRisk(safe[0]) > 0.5f) {
					ai.SetTarget (thisCell, safe[0]);
				}
			} else if (seed > 60) { //60超 序盤
				if (allSupply.Count > 0 && ai.GetRisk(riskSupplyTarget[0]) < - 2f) {
					ai.SetReturn(ai.GetTentacler(thisCell, riskSupplyTarget[0]));
				}

				// Above 60 seeds every linked attack tentacler passing the seed test is trimmed,
				// with no Mission report.
				if (allOnlyAttack.Count > 0) { //餓死寸前：攻撃以外を余裕で触手を切る
					foreach (Tentacler one in allOnlyAttack) {
						if (ai.GetTentaclerState(one) == Tentacler.State.LINKED
							&& ai.GetSeed(ai.GetTargetCell(one)) < ai.GetTentaclerDistance(one) / seedDistance + 5
						) {
							ai.CutDistance (one, ai.GetTentaclerDistance(one)-(ai.GetSeed(ai.GetTargetCell(one))+2)*seedDistance);
						}
					}
				}

				if (available != null && toEnemy.Count > 0) {
					ai.SetTarget (thisCell, toEnemy[0]);
				} else if (available != null && freeEnemy.Count > 0) {
					ai.SetTarget (thisCell, freeEnemy [0]);
				} else if (available != null && free.Count > 0) {
					ai.SetTarget (thisCell, free [0]);
				} else if (available != null && safe.Count > 0 && ai.GetRisk(safe[0]) > 0f) {
					ai.SetTarget (thisCell, safe[0]);
				}
			}
		} else if (allTargetAttackTo.Count > allTargetSupplyTo.Count) { //攻
			if (seed < 1) { //ワープ時 全部帰還
				ai.SetReturn(allTentaclers);
			} else if (seed > 1 && seed <= 5) { //落下時 攻撃しない
				// If either list has entries both are returned together; attack-only tentaclers
				// are called back only when neither has any.
				if (allSupply.Count > 0 || toNeutral.Count > 0) {
					ai.SetReturn(allSupply);
					ai.SetReturn(toNeutral);
				} else if (allOnlyAttack.Count > 0 ) {
					ai.SetReturn(allOnlyAttack);
				}
			} else if (seed > 5 && seed <= 60) { //初動から生き残り
				// When attacked, the first supply tentacler is returned with no risk threshold.
				if (allSupply.Count > 0) {
					ai.SetReturn(ai.GetTentacler(thisCell, riskSupplyTarget[0]));
				}

				// Trimming starts above 30 seeds here, earlier than the 40 used when defending.
				if (seed > 30 && allOnlyAttack.Count > 0) { //餓死寸前：攻撃以外を余裕で触手を切る
					foreach (Tentacler one in allOnlyAttack) {
						if (ai.GetTentaclerState(one) == Tentacler.State.LINKED
							&& ai.GetSeed(ai.GetTargetCell(one)) < ai.GetTentaclerDistance(one) / seedDistance + 5
						) {
							ai.CutDistance (one, ai.GetTentaclerDistance(one)-(ai.GetSeed(ai.GetTargetCell(one))+2)*seedDistance);
						}
					}
				}

				// This branch has no idle-ally fallback, so with no attacker, enemy or neutral
				// cell in reach no target is set.
				if (available != null && toEnemy.Count > 0) {
					ai.SetTarget (thisCell, toEnemy[0]);
				} else if (available != null && freeEnemy.Count > 0) {
					ai.SetTarget (thisCell, freeEnemy [0]);
				} else if (available != null && free.Count > 0) {
					ai.SetTarget (thisCell, free [0]);
				}
			} else if (seed > 60) { //60超 序盤
				if (allSupply.Count > 0) {
					ai.SetReturn(ai.GetTentacler(thisCell, riskSupplyTarget[0]));
				}

				if (allOnlyAttack.Count > 0) { //餓死寸前：攻撃以外を余裕で触手を切る
					foreach (Tentacler one in allOnlyAttack) {
						if (ai.GetTentaclerState(one) == Tentacler.State.LINKED
							&& ai.GetSeed(ai.GetTargetCell(one)) < ai.GetTentaclerDistance(one) / seedDistance + 5
						) {
							ai.CutDistance (one, ai.GetTentaclerDistance(one)-(ai.GetSeed(ai.GetTargetCell(one))+2)*seedDistance);
						}
					}
				}

				if (available != null && toEnemy.Count > 0) {
					ai.SetTarget (thisCell, toEnemy[0]);
				} else if (available != null && freeEnemy.Count > 0) {
					ai.SetTarget (thisCell, freeEnemy [0]);
				} else if (available != null && free.Count > 0) {
					ai.SetTarget (thisCell, free [0]);
				}
			}
		}
	}
}
