/*
 * Resolves the board after a shot. It first fires combinations of neighbouring special cubes, then
 * calls checkMatch from each unrecorded cell and removeDuplicateMatches, and then reads
 * colour-match groups from the matches dictionary. Keys are plain strings: "matches".x is the
 * group count, "match{g}Count".x is the size of group g, and "match{g}{m}" is a Vector3 of
 * partition, row and colour index for member m. Each group of three or more is scored, and its
 * members are cage-hit or destroyed. Groups of four, five, or six and more may make a bomb, a
 * stripe or a magic-ball shooter. matches is cleared at the end, but matchComboCount, directMatch,
 * isMagicBall and isColorSwap are fields that keep their values past a call.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class GameManager : MonoBehaviour
{

    /// <summary>
    /// One full resolution pass. Order matters: special pairs first, then group discovery, then
    /// per-group scoring, destruction and power-up forming, and last the wheel shake and the
    /// clearing of matches.
    /// </summary>
    void testCheckMatch()
    {
        // A pending destruction (waitForDestruction equal to 1) or rockets already blasted in
        // jamming time skip the whole pass. matches, the flags and the grid are then left exactly
        // as they were.
        if (waitForDestruction == 1) return;
        if (jammingTime.rocketsBlasted) return;



        // blasting is raised later by any processed match member. blastingInViewZone starts true
        // and is cleared only by a row blast or by a plain member far from columnOnTop, so both
        // describe this pass alone.
        blasting = false;
        blastingInViewZone = true;

        // matchIndex and matchSize start at zero for the pass; matchSize is reset again before
        // every seed below.
        matchIndex = 0;
        matchSize = 0;

        // Hints are removed before the grid is examined.
        removeHints();

        // i walks the partitions and j the rows of each. Every occupied cell is tested for special
        // pairs first and then used as a match seed.
        for (int i = 0; i < LevelData.noOfPartitions; i++)
        {
            for (int j = 0; j < LevelData.noOfCubeRows; j++)
            {
                // Concrete cubes get poppedThisTurn cleared at the start of every pass, so the
                // flag begins false for this resolution.
                if (cubes[i, j] != null && cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Concrete)
                {
                    cubes[i, j].GetComponent<Concrete>().poppedThisTurn = false;
                }

                // The partition neighbour wraps around, so the partitions form a ring. With 16
                // partitions, cell 15 pairs with cell 0, and cell 4 pairs with cell 5.
                int iIncrPlus = 0;

                if (i == LevelData.noOfPartitions - 1)
                    iIncrPlus = 0;
                else
                    iIncrPlus = i + 1;

                // Rows do not wrap; jIncrPlus is just the next row index, with no bounds
                // adjustment.
                int jIncrPlus = j + 1;

                // Two bomb cubes next to each other across partitions detonate together. Their
                // colours need not match: any of the eight bomb types pairs with any other.
                if (cubes[i, j] != null)
                {
                    if(cubes[i,j].GetComponent<Cube>().cubeType == Cube.Type.Color1_B ||
                       cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color2_B ||
                       cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color3_B ||
                       cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color4_B ||
                       cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color5_B ||
                       cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color6_B ||
                       cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color7_B ||
                       cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color8_B)
                    {
                        // The neighbour is checked for null first, since an empty cell has no Cube
                        // component to read.
                        if (cubes[iIncrPlus, j] != null)
                        {
                            if(cubes[iIncrPlus,j].GetComponent<Cube>().cubeType == Cube.Type.Color1_B ||
                               cubes[iIncrPlus, j].GetComponent<Cube>().cubeType == Cube.Type.Color2_B ||
                               cubes[iIncrPlus, j].GetComponent<Cube>().cubeType == Cube.Type.Color3_B ||
                               cubes[iIncrPlus, j].GetComponent<Cube>().cubeType == Cube.Type.Color4_B ||
                               cubes[iIncrPlus, j].GetComponent<Cube>().cubeType == Cube.Type.Color5_B ||
                               cubes[iIncrPlus, j].GetComponent<Cube>().cubeType == Cube.Type.Color6_B ||
                               cubes[iIncrPlus, j].GetComponent<Cube>().cubeType == Cube.Type.Color7_B ||
                               cubes[iIncrPlus, j].GetComponent<Cube>().cubeType == Cube.Type.Color8_B)
                            {
                                // Only the first cell of the pair is passed to destroyBomb; the
                                // neighbour is not passed separately.
                                destroyBomb(i, j);
                            }
                        }

                    }
                }
                
                // The cell is read again rather than reusing the earlier test, because the bomb
                // call above can change the grid before this check.
                if (cubes[i, j] != null)
                {
                    if (cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color1_B ||
                        cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color2_B ||
                        cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color3_B ||
                        cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color4_B ||
                        cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color5_B ||
                        cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color6_B ||
                        cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color7_B ||
                        cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color8_B)
                        {
                            // Same pairing rule as above, but with the next row in the same
                            // partition instead of the next partition.
                            if (cubes[i, jIncrPlus] != null)
                            {
                                if (cubes[i, jIncrPlus].GetComponent<Cube>().cubeType == Cube.Type.Color1_B ||
                                    cubes[i, jIncrPlus].GetComponent<Cube>().cubeType == Cube.Type.Color2_B ||
                                    cubes[i, jIncrPlus].GetComponent<Cube>().cubeType == Cube.Type.Color3_B ||
                                    cubes[i, jIncrPlus].GetComponent<Cube>().cubeType == Cube.Type.Color4_B ||
                                    cubes[i, jIncrPlus].GetComponent<Cube>().cubeType == Cube.Type.Color5_B ||
                                    cubes[i, jIncrPlus].GetComponent<Cube>().cubeType == Cube.Type.Color6_B ||
                                    cubes[i, jIncrPlus].GetComponent<Cube>().cubeType == Cube.Type.Color7_B ||
                                    cubes[i, jIncrPlus].GetComponent<Cube>().cubeType == Cube.Type.Color8_B)
                                {
                                    destroyBomb(i, j);
                                }
                            }
                        }
                }
                
                // A stripe cube beside a stripe cube of any colour in the next partition blasts
                // both rows and both columns.
                if (cubes[i, j] != null)
                {
                    if (cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color1_H ||
                        cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color2_H ||
                        cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color3_H ||
                        cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color4_H ||
                        cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color5_H ||
                        cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color6_H ||
                        cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color7_H ||
                        cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color8_H)
                    {
                        if (cubes[iIncrPlus, j] != null)
                        {
                            if (cubes[iIncrPlus, j].GetComponent<Cube>().cubeType == Cube.Type.Color1_H ||
                                cubes[iIncrPlus, j].GetComponent<Cube>().cubeType == Cube.Type.Color2_H ||
                                cubes[iIncrPlus, j].GetComponent<Cube>().cubeType == Cube.Type.Color3_H ||
                                cubes[iIncrPlus, j].GetComponent<Cube>().cubeType == Cube.Type.Color4_H ||
                                cubes[iIncrPlus, j].GetComponent<Cube>().cubeType == Cube.Type.Color5_H ||
                                cubes[iIncrPlus, j].GetComponent<Cube>().cubeType == Cube.Type.Color6_H ||
                                cubes[iIncrPlus, j].GetComponent<Cube>().cubeType == Cube.Type.Color7_H ||
                                cubes[iIncrPlus, j].GetComponent<Cube>().cubeType == Cube.Type.Color8_H)
                            {
                                // destroyDualStripeBombs is raised only around the two destroyRow
                                // calls and lowered before the destroyColumn calls, so only the
                                // row blasts run with it set.
                                destroyDualStripeBombs = true;
                                destroyRow(i,j);
                                destroyRow(iIncrPlus,j);
                                destroyDualStripeBombs = false;
                                destroyColumn(i,j);
                                destroyColumn(iIncrPlus,j);
                            }
                        }
                    }
                    
                }
                // Vertical stripe pair: the same four blasts, with the cell above in the same
                // partition.
                if (cubes[i, j] != null)
                {
                    if (cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color1_H ||
                        cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color2_H ||
                        cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color3_H ||
                        cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color4_H ||
                        cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color5_H ||
                        cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color6_H ||
                        cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color7_H ||
                        cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color8_H)
                    {
                        if (cubes[i, jIncrPlus] != null)
                        {
                            if (cubes[i, jIncrPlus].GetComponent<Cube>().cubeType == Cube.Type.Color1_H ||
                                cubes[i, jIncrPlus].GetComponent<Cube>().cubeType == Cube.Type.Color2_H ||
                                cubes[i, jIncrPlus].GetComponent<Cube>().cubeType == Cube.Type.Color3_H ||
                                cubes[i, jIncrPlus].GetComponent<Cube>().cubeType == Cube.Type.Color4_H ||
                                cubes[i, jIncrPlus].GetComponent<Cube>().cubeType == Cube.Type.Color5_H ||
                                cubes[i, jIncrPlus].GetComponent<Cube>().cubeType == Cube.Type.Color6_H ||
                                cubes[i, jIncrPlus].GetComponent<Cube>().cubeType == Cube.Type.Color7_H ||
                                cubes[i, jIncrPlus].GetComponent<Cube>().cubeType == Cube.Type.Color8_H)
                            {
                                // The flag is set and cleared in the same order as for the
                                // horizontal pair, so it is never left raised after this block.
                                destroyDualStripeBombs = true;
                                destroyRow(i,j);
                                destroyRow(i,jIncrPlus);
                                destroyDualStripeBombs = false;
                                destroyColumn(i,j);
                                destroyColumn(i,jIncrPlus);
                            }
                        }
                    }

                }
                // Any cell still occupied after the special blasts is a seed for checkMatch,
                // unless an earlier seed already recorded it in a group.
                if (cubes[i,j] != null){
                    // cType is the colour index used both in the stored match vectors and in the
                    // duplicate test below.
                    int cType = checkCubeType(cubes[i,j].GetComponent<Cube>().cubeType);
                    bool cubePresent = false;
                    
                    // The Count guard avoids reading the "matches" entry before any group exists.
                    // The dictionary is empty at the start of a pass because it is cleared at the
                    // end of the previous one.
                    if (matches.Count > 0) {
                        // Every recorded group is scanned in full; there is no early exit once the
                        // cell is found.
                        for (int indx1 = 0; indx1 < (int)matches["matches"].x; indx1++) {
                            // countKey is a field, not a local, so the value written here is what
                            // the wheel-shake test at the end sees if the resolve loop never
                            // overwrites it.
                            countKey = "match" + indx1 + "Count";
                            
                            for (int indx2=0; indx2 < matches[countKey].x; indx2++) {
                                // Member keys are concatenations with no separator. For example,
                                // group 2 member 0 is "match20", and that group's size is under
                                // "match2Count".
                                string matchKey = "match" + indx1 + "" + indx2;
                                // The whole Vector3 must be equal, including the colour index in
                                // z. A cell recorded under a different colour index is therefore
                                // not treated as present.
                                if (matches[matchKey] == new Vector3(i, j, cType)) {
                                    cubePresent = true;
                                }
                            }
                        }
                    }
                    
                    // checkAll, checkVal and matchSize are reset for each new seed, so no search
                    // state from the previous seed reaches checkMatch. The arguments 0 and 3 are
                    // passed unchanged for every seed.
                    if (!cubePresent) {
                        checkAll = 0;
                        checkVal = 0;
                        matchSize = 0;
                        checkMatch(i, j, 0, 3);
                    }
                }
            }
        }

        // removeDuplicateMatches runs once, after every seed has been tried and before any group
        // is scored or destroyed.
        removeDuplicateMatches();
        
        bool bombEffectShown = false;
        
        // One iteration per recorded group. This reads matches["matches"] directly, so the entry
        // must exist by this point.
        for (int i = 0; i < (int)matches["matches"].x; i++) {
            // Shooter power-ups earned from combos are handed out only outside jamming time.
            if (!jammingTime.itsJammingTime){
                
                // At a combo count of five or more, the shooter becomes a magic ball; isMagicBall
                // stops later groups from repeating it. For example, if earlier groups pushed
                // matchComboCount to 5, the next group converts the shooter before its own members
                // are handled.
                if (matchComboCount >= 5 && !isMagicBall && LevelData.magicBallPowerUpEnabled && !jammingTime.itsJammingTime) {
                    isMagicBall = true;
                        
                    // The shrink tween starts on whatever shooterCube refers to before
                    // assignShooter runs. The scale is then forced to zero and grown to 2.5 times
                    // defaultScale over 0.4 s.
                    LeanTween.scale(shooterCube, Vector3.zero, 0.6f);
                    
                    assignShooter(MAGIC_BALL_COLOR);
                    
                    shooterCube.transform.localScale = Vector3.zero;
                    
                    AudioManager.PlayMBForm();
                    EffectManager.PlayMBFormation();

                    LeanTween.scale(shooterCube,
                        new Vector3(defaultScale * 2.5f, defaultScale * 2.5f, defaultScale * 2.5f), 0.4f);
                    
                    // Boosters 1 to 4 are greyed out while a magic ball is the shooter.
                    InputManager.getInstance().setGreyOutBoosterStatus(1, true);
                    InputManager.getInstance().setGreyOutBoosterStatus(2, true);
                    InputManager.getInstance().setGreyOutBoosterStatus(3, true);
                    InputManager.getInstance().setGreyOutBoosterStatus(4, true); 
                }
                
                // Since matchComboCount is an int, the range test means a count of exactly 3. An
                // active magic ball or an existing colour swap blocks it, so a single pass grants
                // at most one colour swap.
                if (matchComboCount >= 3 && matchComboCount < 4 && !isMagicBall && !isColorSwap && LevelData.colorSwapPowerUpEnabled && !jammingTime.itsJammingTime) {
                    isColorSwap = true;

                    // The colour swap is stored both on the manager and on the shooter's Cube, and
                    // its visual is switched on.
                    shooterCube.GetComponent<Cube>().isColorSwap = true;
                    shooterCube.GetComponent<Cube>().setActiveColorSwap(true);

                    AudioManager.PlayCSForm();
                    EffectManager.PlayCSFormation();

                    InputManager.getInstance().setGreyOutBoosterStatus(1, true);
                    InputManager.getInstance().setGreyOutBoosterStatus(2, true);
                    InputManager.getInstance().setGreyOutBoosterStatus(3, true);
                    InputManager.getInstance().setGreyOutBoosterStatus(4, true); 
                }
                
            }
            
            // The size key for this group is rebuilt here because the discovery scan left countKey
            // pointing at another group.
            countKey = "match" + i + "Count";

            // A group with no size entry, or with two or fewer members, is skipped entirely. The
            // continue also skips the matchComboCount increment at the bottom, so such groups
            // never raise the combo.
            if (!matches.ContainsKey(countKey)) continue;
            if ((int)matches[countKey].x <= 2) continue;

            // bombFormation limits each group to one bomb or stripe conversion. It is local and
            // starts false for every group.
            bool bombFormation = false;
            Vector3 matchPosn = Vector3.zero;

            // cubeTp ends up as the colour index of the last member and is used only to colour the
            // score popup.
            int cubeTp = 0;

            // First member pass: it sums world positions to find the group's centre and looks for
            // a direct hit.
            for (int j = 0; j < (int)matches[countKey].x; j++){
                string cubeKey = "match" + i + "" + j;
                
                int mindx = (int)matches[cubeKey].x;
                int jindx = (int)matches[cubeKey].y;

                // Concrete next to each member is checked here and again in the member pass below,
                // so it can be reached twice per member.
                checkForConcrete(mindx, jindx);

                // A direct match needs a member at row 0 of the column the player shot into, and
                // it counts only while matchComboCount is still 0. directMatch is a field and is
                // never cleared in this method.
                if (mindx == InputManager.shootedColumn && jindx == 0 && matchComboCount == 0){
                    directMatch = true;
                }

                // These reads assume every member cell is still occupied, since the member pass
                // that can empty cells has not started yet.
                matchPosn.x += cubes[mindx, jindx].transform.position.x;
                matchPosn.y += cubes[mindx, jindx].transform.position.y;

                matchPosn.z += cubes[mindx, jindx].transform.position.z;

                // Each member overwrites cubeTp, so mixed colour types inside a group would show
                // the last one.
                cubeTp = checkCubeType(cubes[mindx, jindx].GetComponent<Cube>().cubeType);
                
            }
            
            // Dividing by the member count gives the centroid. For example, members at x = 1, 2
            // and 3 sum to 6, and 6 / 3 gives 2.
            matchPosn.x /= (int)matches[countKey].x;
            matchPosn.y /= (int)matches[countKey].x;
            matchPosn.z /= (int)matches[countKey].x;

            // combo is the number shown in the popup; this method only displays it and adds it to
            // no total.
            int combo = 0;

            // Direct matches score 100 per member beyond two, and other matches score 60, each
            // multiplied by matchComboCount + 1. For example, a direct group of 3 at combo 0 gives
            // 1 * 100 * 1 = 100, and an indirect group of 4 at combo 2 gives 2 * 60 * 3 = 360.
            if (directMatch) {
                combo = ((int)matches[countKey].x - 2) * 100 * (matchComboCount + 1);

                // Groups here have at least three members, so combo can be 0 only when
                // matchComboCount is -1. The fallback then drops the multiplier, giving 100 per
                // extra member.
                if (combo == 0){
                    combo = ((int)matches[countKey].x - 2) * 100;
                }
            }else{
                combo = ((int)matches[countKey].x - 2) * 60 * (matchComboCount + 1);

                // Same fallback for indirect matches, at 60 per member beyond two.
                if (combo == 0){
                    combo = ((int)matches[countKey].x - 2) * 60;
                }
            }

            // userMadeMatch is raised by any scored group and is not lowered anywhere in this
            // method.
            bombEffectShown = true;
            userMadeMatch = true;

            // The sound index is matchComboCount - 1, which is -1 for the first group of a pass
            // that began at combo 0.
            AudioManager.PlayMatchExplosion(matchComboCount - 1);
            // The popup appears at the group's centroid, with the last member's colour and the
            // combo value as text.
            EffectManager.PlayScoreEffect(matchPosn, cubeTp, combo + "");

            // Second member pass. Each member is either hit in its cage or destroyed, and then the
            // power-up rules for this group's size are tried with this member as the candidate
            // cell.
            for (int j = 0; j <= matches[countKey].x - 1; j++)
            {

                string cubeKey = "match" + i + "" + j;

                int mindx = (int)matches[cubeKey].x;
                int jindx = (int)matches[cubeKey].y;

                checkForConcrete(mindx, jindx);

                // blasting becomes true as soon as any member of a qualifying group is handled,
                // whether caged or not.
                blasting = true;

                // A caged cube survives the match: its cage loses a level, and toBeDestroyed is
                // forced false.
                if (cubes[mindx, jindx].GetComponent<Cube>().isCaged)
                {
                    
                    // At cage level 1 or below, this hit frees the cube. The cage visual is
                    // switched off before the level is decremented further down.
                    if (cubes[mindx, jindx].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel <= 1){
                        
                        cubes[mindx, jindx].GetComponent<Cube>().setActiveCaged(false);

                        // In target mode 2, every RowsForBED entry equal to this partition is
                        // moved to the value of a neighbouring entry. The loop keeps going after a
                        // replacement, so repeated entries are each handled.
                        if (LevelData.targetMode == 2)
                        {

                            for (int a = 0; a < RowsForBED.Length; a++)
                            {
                                if (RowsForBED[a] == mindx)
                                {
                                    int x1=0, x2=0;

                                    // The end entries take both neighbours from one side: entry 0
                                    // uses entries 2 and 1, and the last entry uses the two before
                                    // it. The array therefore needs at least three entries
                                    // whenever an end entry matches.
                                    if (a == 0)
                                    {
                                        Debug.Log("first condtn");
                                        x1 = RowsForBED[a + 2];
                                        x2 = RowsForBED[a + 1];
                                    }

                                    if (a == (RowsForBED.Length - 1))
                                    {
                                        Debug.Log("second condtn");
                                        x1 = RowsForBED[a - 1];
                                        x2 = RowsForBED[a - 2];
                                    }

                                    // A middle entry takes the previous entry as x1 and the next
                                    // entry as x2.
                                    if (a != 0 && a != (RowsForBED.Length - 1))
                                    {
                                        Debug.Log("third condtn");
                                        x1 = RowsForBED[a - 1];
                                        x2 = RowsForBED[a + 1];
                                    }

                                    // Range(0, 10) on ints returns 0 to 9, so r <= 5 picks x2 in
                                    // six cases out of ten and x1 in four. For a middle entry at
                                    // index 3, that means entry 4's value 60% of the time and
                                    // entry 2's value 40% of the time.
                                    int r = UnityEngine.Random.Range(0, 10);

                                    if (r <= 5)
                                    {
                                        RowsForBED[a] = x2;
                                    }
                                    else
                                    {
                                        RowsForBED[a] = x1;
                                    }

                                }
                            }


                        }
                    }
                    
                    // Every cage hit shows a fixed "1000" popup coloured with the Color7 type
                    // index, whether or not the cage broke.
                    EffectManager.PlayCageHit(cubes[mindx, jindx].transform.position);
                    EffectManager.PlayScoreEffect(cubes[mindx, jindx].transform.position, checkCubeType(Cube.Type.Color7), "1000");
                    
                    // The decrement happens after the break test, so a cage at level 1 reaches 0
                    // here after its visual was already removed.
                    cubes[mindx, jindx].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel--;
                    cubes[mindx, jindx].GetComponent<Cube>().toBeDestroyed = false;
                }
                else{
                
                    // A member already flagged toBeDestroyed, for example by an earlier group
                    // sharing this cell, is not exploded or converted a second time.
                    if (!cubes[mindx, jindx].GetComponent<Cube>().toBeDestroyed)
                    {
                        
                        
                        
                        // checkCatacyslmicMatch is called for every unflagged member before its
                        // type decides between a special blast and a plain explosion.
                        checkCatacyslmicMatch(mindx, jindx);
                        bool perfectMatch = false;
                        // A stripe member blasts its row instead of exploding normally, and this
                        // also counts as leaving the view zone.
                        if (cubes[mindx, jindx].GetComponent<Cube>().cubeType == Cube.Type.Color1_H ||
                            cubes[mindx, jindx].GetComponent<Cube>().cubeType == Cube.Type.Color2_H ||
                            cubes[mindx, jindx].GetComponent<Cube>().cubeType == Cube.Type.Color3_H ||
                            cubes[mindx, jindx].GetComponent<Cube>().cubeType == Cube.Type.Color4_H ||
                            cubes[mindx, jindx].GetComponent<Cube>().cubeType == Cube.Type.Color5_H ||
                            cubes[mindx, jindx].GetComponent<Cube>().cubeType == Cube.Type.Color6_H ||
                            cubes[mindx, jindx].GetComponent<Cube>().cubeType == Cube.Type.Color7_H ||
                            cubes[mindx, jindx].GetComponent<Cube>().cubeType == Cube.Type.Color8_H)
                        {
                            blastingInViewZone = false;
                            destroyRow(mindx, jindx);
                            perfectMatch = true;
                        }

                        // This test reads the cell again after any row blast above, so it relies
                        // on the cell still holding a cube.
                        if(cubes[mindx, jindx].GetComponent<Cube>().cubeType == Cube.Type.Color1_B ||
                               cubes[mindx, jindx].GetComponent<Cube>().cubeType == Cube.Type.Color2_B ||
                               cubes[mindx, jindx].GetComponent<Cube>().cubeType == Cube.Type.Color3_B ||
                               cubes[mindx, jindx].GetComponent<Cube>().cubeType == Cube.Type.Color4_B ||
                               cubes[mindx, jindx].GetComponent<Cube>().cubeType == Cube.Type.Color5_B ||
                               cubes[mindx, jindx].GetComponent<Cube>().cubeType == Cube.Type.Color6_B ||
                               cubes[mindx, jindx].GetComponent<Cube>().cubeType == Cube.Type.Color7_B ||
                               cubes[mindx, jindx].GetComponent<Cube>().cubeType == Cube.Type.Color8_B)
                        {
                                // A bomb member calls destroyBomb on its own cell; like the stripe
                                // case, this sets perfectMatch and skips the plain removal below.
                                destroyBomb(mindx, jindx);
                            perfectMatch = true;
                        }

                        // Only plain members reach this block.
                        if (!perfectMatch)
                        {
                            // A plain member is only flagged toBeDestroyed and given an explosion
                            // with its colour index; it is not removed here.
                            cubes[mindx, jindx].GetComponent<Cube>().toBeDestroyed = true;
                            EffectManager.PlayMatchExplosion(mindx, jindx, checkCubeType(cubes[mindx, jindx].GetComponent<Cube>().cubeType));

                            // The view test uses distance from columnOnTop around the ring. With
                            // 24 partitions the quarter is 6: a member 10 away is above 6 and
                            // below 18, so it is out of view, while one 20 away is close to the
                            // top from the other side and stays in view.
                            if (Math.Abs(columnOnTop - mindx) > LevelData.noOfPartitions / 4 && Math.Abs(columnOnTop - mindx) < LevelData.noOfPartitions - LevelData.noOfPartitions / 4)
                                blastingInViewZone = false;
                        }
                    }
                    
                }


                // Six or more members turn the shooter into a magic ball. Because isMagicBall is
                // set inside this block, only the first member that reaches it does so, and an
                // active colour swap blocks it.
                if ((int)matches[countKey].x >= 6 && !isMagicBall &&  !isColorSwap && LevelData.magicBallPowerUpEnabled && !jammingTime.itsJammingTime){
                    // The array holds one temporary copy per member; the copies exist only for the
                    // fly-to-shooter animation.
                    GameObject[] tempCubes = new GameObject[(int)matches[countKey].x];
                    
                    for (int k = 0; k <= matches[countKey].x - 1; k++) 
                    {
                        string memberKey = "match" + i + "" + k;
                        int mindx1 = (int) matches[memberKey].x;
                        int jindx1 = (int) matches[memberKey].y;

                        checkForConcrete(mindx, jindx);

                        // Each copy takes the member's colour index, world position and scale,
                        // then flies to the shooter over 0.4 s while scaling to shooterScale.
                        int cubeType = checkCubeType(cubes[mindx1,jindx1].GetComponent<Cube>().cubeType); 
                        
                        tempCubes[k] = makeNewCube(cubeType);

                        tempCubes[k].SetActive(true);
                                            
                        // Game mode 0 parents copies to theGameWheel; any other mode parents them
                        // to flatPatternBase.
                        if (LevelData.gameMode == 0)
                            tempCubes[k].transform.parent = theGameWheel.transform;
                        else
                            tempCubes[k].transform.parent = flatPatternBase.transform;

                        tempCubes[k].transform.position = cubes[mindx1,jindx1].transform.position;
                        tempCubes[k].transform.localScale = cubes[mindx1,jindx1].transform.localScale;
                                            

                        // The for variable k is shared by all iterations, so its current value is
                        // copied into saveK, letting each completion callback destroy its own
                        // copy.
                        int saveK = k;

                        // The copy is destroyed with nullifyCube only when its move tween
                        // completes.
                        LeanTween.move(tempCubes[k], shooter.transform.position,0.4f)
                        .setEase(LeanTweenType.easeInOutQuad)
                        .setOnComplete(() =>
                        {
                            nullifyCube(tempCubes[saveK]);
                        });

                        LeanTween.scale(tempCubes[k],
                            new Vector3(shooterScale, shooterScale, shooterScale), 0.4f)
                            .setEase(LeanTweenType.easeInOutQuad);
                        
                    }
                    
                    // isMagicBall is set even if shooterCube is null and the conversion below
                    // cannot run.
                    isMagicBall = true;
                    
                    // The shooter conversion matches the combo-based one earlier in this loop, and
                    // it is skipped when no shooterCube exists.
                    if (shooterCube != null) 
                    {
                        LeanTween.scale(shooterCube,Vector3.zero,0.6f);
                
                        assignShooter(MAGIC_BALL_COLOR);
                
                        shooterCube.transform.localScale = Vector3.zero;
                
                        AudioManager.PlayMBForm();
                        EffectManager.PlayMBFormation();
                        
                        InputManager.getInstance().setGreyOutBoosterStatus(1, true);
                        InputManager.getInstance().setGreyOutBoosterStatus(2, true);
                        InputManager.getInstance().setGreyOutBoosterStatus(3, true);
                        InputManager.getInstance().setGreyOutBoosterStatus(4, true);
                        
                        LeanTween.scale(shooterCube,
                            new Vector3(defaultScale * 2.5f, defaultScale * 2.5f, defaultScale * 2.5f), 0.4f);
                    }
                }


                // A group of exactly four may turn one member into a bomb of the group's colour.
                // This is tried for every member until bombFormation is set.
                if ((int) matches[countKey].x == 4 && LevelData.bombPowerUpEnabled)
                {

                    // First chance: the current member lies in the shot column, and no bomb has
                    // been made for this group yet.
                    if (mindx == InputManager.shootedColumn && !bombFormation)
                    {
                        GameObject[] tempCubes = new GameObject[(int)matches[countKey].x];

                        // updateBomb is set if any member is already a bomb or a stripe. Then no
                        // copies fly and the current cube is not replaced, although the frozen and
                        // collect steps below still run.
                        bool updateBomb = false;
                        for (int k = 0; k <= matches[countKey].x - 1; k++)
                        {
                            string memberKey = "match" + i + "" + k;
                            int mindx1 = (int)matches[memberKey].x;
                            int jindx1 = (int)matches[memberKey].y;

                            checkForConcrete(mindx1, jindx1);

                            if (cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color1_B ||
                              cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color2_B ||
                              cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color3_B ||
                              cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color4_B ||
                              cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color5_B ||
                              cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color6_B ||
                              cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color7_B ||
                              cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color8_B)
                            {
                                updateBomb = true;
                            }

                            if (cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color1_H ||
                             cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color2_H ||
                             cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color3_H ||
                             cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color4_H ||
                             cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color5_H ||
                             cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color6_H ||
                             cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color7_H ||
                             cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color8_H)
                            {
                                updateBomb = true;
                            }

                        }
                        
                        if (!updateBomb)
                        {
                            // Every member except the first one found in the shot column spawns a
                            // copy that flies onto the current member's cell and is destroyed on
                            // arrival. The skipped slot in tempCubes stays null.
                            for (int k = 0; k <= matches[countKey].x - 1; k++)
                            {
                                string memberKey = "match" + i + "" + k;
                                int mindx1 = (int)matches[memberKey].x;
                                int jindx1 = (int)matches[memberKey].y;

                                // Setting bombFormation here also blocks the last-member bomb rule
                                // further down for this group.
                                if (mindx1 == InputManager.shootedColumn && !bombFormation)
                                {
                                    bombFormation = true;
                                    continue;
                                }

                                int cubeType = checkCubeType(cubes[mindx1, jindx1].GetComponent<Cube>().cubeType);

                                tempCubes[k] = makeNewCube(cubeType);

                                if (LevelData.gameMode == 0)
                                    tempCubes[k].transform.parent = theGameWheel.transform;
                                else
                                    tempCubes[k].transform.parent = flatPatternBase.transform;

                                tempCubes[k].SetActive(true);

                                tempCubes[k].transform.position = cubes[mindx1, jindx1].transform.position;
                                tempCubes[k].transform.localScale = cubes[mindx1, jindx1].transform.localScale;

                                int saveK = k;

                                // Copies fly to the current member's cell, which becomes the bomb
                                // below, over the same 0.4 s as their scale tween.
                                LeanTween.move(tempCubes[k], cubes[mindx,jindx].transform.position, 0.4f)
                                .setEase(LeanTweenType.easeInOutQuad)
                                .setOnComplete(() =>
                                {
                                    nullifyCube(tempCubes[saveK]);
                                });

                                LeanTween.scale(tempCubes[k],
                                    cubes[mindx, jindx].transform.localScale, 0.4f)
                                    .setEase(LeanTweenType.easeInOutQuad);
                                

                            }
                        }


                        #region Update to Normal Bubble


                        // The cell's scale is saved before the cube is replaced, so the bomb grows
                        // back to the original size.
                        Vector3 tempScale = cubes[mindx, jindx].transform.localScale;
                        // cType is read from z of this member's match entry, not from the cube
                        // itself.
                        int cType = (int)matches[cubeKey].z;

                        if (!updateBomb) {
                            // The old cube is deactivated, then passed to checkCatacyslmicMatch
                            // while it still sits in the grid, and only then nullified.
                            cubes[mindx, jindx].SetActive(false);

                            checkCatacyslmicMatch(mindx, jindx);

                            nullifyCube(cubes[mindx, jindx]);

                            // Bomb types are found by offsetting COLOR1_B_COLOR by the colour
                            // index. For example, colour index 2 gives COLOR1_B_COLOR + 2.
                            cubes[mindx, jindx] = makeNewCube(COLOR1_B_COLOR + cType);

                            // The new cube is given its grid coordinates and placed under its
                            // partition's column transform.
                            cubes[mindx, jindx].GetComponent<Cube>().x = mindx;
                            cubes[mindx, jindx].GetComponent<Cube>().y = jindx;

                            cubes[mindx, jindx].transform.parent = columns[mindx].transform;
                            // World position and rotation are reset here, but the localPosition
                            // assignment further down sets the final position.
                            cubes[mindx, jindx].transform.position = Vector3.zero;
                            cubes[mindx, jindx].transform.rotation = Quaternion.identity;
                        }

                        // In target mode 1, the frozen tile under this cell loses a level even
                        // when updateBomb left the old cube in place. At level zero, the frozen
                        // counter drops, never below 0, and its display is updated and pulsed.
                        if (jindx < LevelData.noOfCubeRows && LevelData.targetMode == 1){
                            if (frozen[mindx, jindx].GetComponent<Frozen>().freezeLevel != 0) {
                                frozen[mindx, jindx].GetComponent<Frozen>().freezeLevel -= 1;
                            
                                EffectManager.PlayFreezeBlast(frozen[mindx, jindx].transform.position);
                            
                                if (frozen[mindx, jindx].GetComponent<Frozen>().freezeLevel == 0)
                                {
                                    LevelData.currentFrozen--;
                                    if (LevelData.currentFrozen < 0)
                                        LevelData.currentFrozen = 0;

                                    objectivesDisplay.frozenDisplay.GetComponentInChildren<Text>().text = LevelData.currentFrozen + "";
                                    MenuManager.scaleElementUp(objectivesDisplay.frozenDisplay.gameObject, objectivesDisplay.frozenDisplay.transform.localScale, 1.2f, 1.0f, 0.0f);
                                }
                            
                                // Each freeze hit adds a fixed "1000" popup with colour index 2.
                                EffectManager.PlayScoreEffect(frozen[mindx, jindx].transform.position, 2, 1000 + "");
                            }
                        }

                        // The row height depends on layout. Game mode 0 adds
                        // getIncrementPos(jindx) to defaultPosition + jindx * incrPosition, game
                        // mode 1 uses defaultPositionY + jindx * incrPositionY, and any other mode
                        // leaves 0. For example, in mode 1 row 3 sits at defaultPositionY + 3 *
                        // incrPositionY.
                        float yPos = 0.0f;

                        if (LevelData.gameMode == 0) {
                            yPos = defaultPosition + jindx * incrPosition + getIncrementPos(jindx);
                        }else if (LevelData.gameMode == 1) {
                            yPos = defaultPositionY + jindx * incrPositionY; 
                        }

                        // The new bomb starts at zero scale at its row height and grows to the
                        // saved scale over 0.8 s with an ease-in-quart curve.
                        if (!updateBomb) {
                            cubes[mindx, jindx].transform.localPosition = new Vector3(0.0f, yPos, 0.0f);

                            cubes[mindx, jindx].transform.localScale = Vector3.zero;
                            cubes[mindx, jindx].transform.localRotation = Quaternion.identity;

                            LeanTween.scale(cubes[mindx, jindx], tempScale, 0.8f).setEase(LeanTweenType.easeInQuart);

                            cubes[mindx, jindx].SetActive(true);

                            // Unlike plain members, which are flagged for removal, the converted
                            // cell is marked as not to be destroyed.
                            cubes[mindx, jindx].GetComponent<Cube>().toBeDestroyed = false;
                        }

                        // In target mode 3, every collector whose target colour matches this cell
                        // and still needs cubes gets a collect effect from it. This runs whether
                        // or not a bomb was made.
                        if (LevelData.targetMode == 3) {
                            for (int a = 0; a < LevelData.uniqueCollectorNo; a++)
                            {
                                if (checkCubeType(cubes[mindx, jindx].GetComponent<Cube>().cubeType) == LevelData.targetCollectX[a, 0] && LevelData.targetCollectX[a, 1] > 0) {
                                    EffectManager.PlayCollectEffect(cubes[mindx, jindx].transform.position, a);
                                } 
                            }   
                        }

                        // The sound, the formation effect and bombFormation apply only when a new
                        // bomb was actually made. Target mode 2 then moves RowsForBED entries off
                        // this partition, using the same neighbour rule as for a freed cage.
                        if (!updateBomb) {
                            AudioManager.PlayBombForm();
                            EffectManager.PlayBombFormation(mindx, jindx, cType);

                            bombFormation = true;

                            if (LevelData.targetMode == 2)
                            {

                                for (int a = 0; a < RowsForBED.Length; a++)
                                {
                                    if (RowsForBED[a] == mindx)
                                    {
                                        int x1 = 0, x2 = 0;

                                        if (a == 0)
                                        {
                                            x1 = RowsForBED[a+2];
                                            x2 = RowsForBED[a + 1];
                                        }

                                        if (a == (RowsForBED.Length-1))
                                        {
                                            x1 = RowsForBED[a - 1];
                                            x2 = RowsForBED[a - 2];
                                        }

                                        if (a != 0 && a != (RowsForBED.Length-1))
                                        {
                                            x1 = RowsForBED[a - 1];
                                            x2 = RowsForBED[a + 1];
                                        }
        
                                        // Same six-in-ten choice of x2 over x1 as in the cage
                                        // branch.
                                        int r = UnityEngine.Random.Range(0, 10);

                                        if (r <= 5)
                                        {
                                            RowsForBED[a] = x2;
                                        }
                                        else
                                        {
                                            RowsForBED[a] = x1;
                                        }

                                    }
                                }


                            }
                        }
                        

                        #endregion

                        if (updateBomb)
                        {
                            updateBomb = false;
                        }
                    }

                    // Second chance for four: when the member at list index 3, the last one, is
                    // reached with no bomb made, that member's cell becomes the bomb.
                    if (j == 3 && !bombFormation) {
                        GameObject[] tempCubes = new GameObject[(int)matches[countKey].x];

                        bool updateBomb = false;
                        for (int k = 0; k <= matches[countKey].x - 1; k++)
                        {
                            string memberKey = "match" + i + "" + k;
                            int mindx1 = (int)matches[memberKey].x;
                            int jindx1 = (int)matches[memberKey].y;

                            checkForConcrete(mindx1, jindx1);

                            if (cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color1_B ||
                                cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color2_B ||
                                cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color3_B ||
                                cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color4_B ||
                                cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color5_B ||
                                cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color6_B ||
                                cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color7_B ||
                                cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color8_B)
                            {
                                updateBomb = true;
                            }

                            if (cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color1_H ||
                             cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color2_H ||
                             cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color3_H ||
                             cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color4_H ||
                             cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color5_H ||
                             cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color6_H ||
                             cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color7_H ||
                             cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color8_H)
                            {
                                updateBomb = true;
                            }

                        }

                        if (!updateBomb)
                        {

                            for (int k = 0; k <= matches[countKey].x - 1; k++)
                            {

                                string memberKey = "match" + i + "" + k;
                                int mindx1 = (int)matches[memberKey].x;
                                int jindx1 = (int)matches[memberKey].y;

                                // The copy loop here skips the first member whose row index, not
                                // list index, equals 3. If no member sits in row 3, every member
                                // spawns a flying copy.
                                if (jindx1 == 3 && !bombFormation)
                                {
                                    bombFormation = true;
                                    continue;
                                }

                                int cubeType = checkCubeType(cubes[mindx1, jindx1].GetComponent<Cube>().cubeType);

                                tempCubes[k] = makeNewCube(cubeType);

                                tempCubes[k].SetActive(true);

                                if (LevelData.gameMode == 0)
                                    tempCubes[k].transform.parent = theGameWheel.transform;
                                else
                                    tempCubes[k].transform.parent = flatPatternBase.transform;

                                tempCubes[k].transform.position = cubes[mindx1, jindx1].transform.position;
                                tempCubes[k].transform.localScale = cubes[mindx1, jindx1].transform.localScale;

                                int saveK = k;

                                // Copies fly onto the last member's cell, which is converted just
                                // below.
                                LeanTween.move(tempCubes[k], cubes[mindx,jindx].transform.position, 0.4f)
                                .setEase(LeanTweenType.easeInOutQuad)
                                .setOnComplete(() =>
                                {
                                    nullifyCube(tempCubes[saveK]);
                                });

                                LeanTween.scale(tempCubes[k],
                                    cubes[mindx, jindx].transform.localScale, 0.4f)
                                    .setEase(LeanTweenType.easeInOutQuad);

                            }
                        }


                        #region Normal Bubble

                        // Same conversion as the shot-column rule, applied to the last member's
                        // cell.
                        Vector3 tempScale = cubes[mindx, jindx].transform.localScale;
                        int cType = (int)matches[cubeKey].z;

                        if (!updateBomb)
                        {
                            cubes[mindx, jindx].SetActive(false);
                            checkCatacyslmicMatch(mindx, jindx);

                            nullifyCube(cubes[mindx, jindx]);

                            // Same offset from COLOR1_B_COLOR by the stored colour index.
                            cubes[mindx, jindx] = makeNewCube(COLOR1_B_COLOR + cType);

                            cubes[mindx, jindx].GetComponent<Cube>().x = mindx;
                            cubes[mindx, jindx].GetComponent<Cube>().y = jindx;

                            cubes[mindx, jindx].transform.parent = columns[mindx].transform;
                            cubes[mindx, jindx].transform.position = Vector3.zero;
                            cubes[mindx, jindx].transform.rotation = Quaternion.identity;
                            
                        }

                        // As in the first rule, the frozen hit runs even when an existing special
                        // cube kept the cell unchanged.
                        if (jindx < LevelData.noOfCubeRows && LevelData.targetMode == 1) {
                            if (frozen[mindx, jindx].GetComponent<Frozen>().freezeLevel != 0) {
                                frozen[mindx, jindx].GetComponent<Frozen>().freezeLevel -= 1;
                            
                                EffectManager.PlayFreezeBlast(frozen[mindx, jindx].transform.position);
                                
                                if (frozen[mindx, jindx].GetComponent<Frozen>().freezeLevel == 0)
                                {
                                    LevelData.currentFrozen--;
                                    if (LevelData.currentFrozen < 0)
                                        LevelData.currentFrozen = 0;

                                    objectivesDisplay.frozenDisplay.GetComponentInChildren<Text>().text = LevelData.currentFrozen + "";
                                    MenuManager.scaleElementUp(objectivesDisplay.frozenDisplay.gameObject, objectivesDisplay.frozenDisplay.transform.localScale, 1.2f, 1.0f, 0.0f);
                                }
                                
                                EffectManager.PlayScoreEffect(frozen[mindx, jindx].transform.position, 2, 1000 + "");
                            }
                        }

                        // Row height is computed by the same per-mode formula as the first bomb
                        // rule.
                        float yPos = 0.0f;

                        if (LevelData.gameMode == 0) {
                            yPos = defaultPosition  + jindx * incrPosition + getIncrementPos(jindx);
                        }else if (LevelData.gameMode == 1) {
                            yPos = defaultPositionY  + jindx * incrPositionY; 
                        }

                        if (!updateBomb)
                        {

                            // The converted cube is placed at its row height and grown from zero
                            // scale to the saved scale.
                            cubes[mindx, jindx].transform.localPosition = new Vector3(0.0f, yPos, 0.0f);

                            cubes[mindx, jindx].transform.localScale = Vector3.zero;
                            cubes[mindx, jindx].transform.localRotation = Quaternion.identity;
                            
                            LeanTween.scale(cubes[mindx, jindx], tempScale, 0.8f).setEase(LeanTweenType.easeInQuart);
                            
                            cubes[mindx, jindx].SetActive(true);

                            cubes[mindx, jindx].GetComponent<Cube>().toBeDestroyed = false;

                        }

                        // Collect effects for target mode 3 follow the same rule as before.
                        if (LevelData.targetMode == 3) {
                            for (int a = 0; a < LevelData.uniqueCollectorNo; a++)
                            {
                                if (checkCubeType(cubes[mindx, jindx].GetComponent<Cube>().cubeType) == LevelData.targetCollectX[a, 0] && LevelData.targetCollectX[a, 1] > 0) {
                                    EffectManager.PlayCollectEffect(cubes[mindx, jindx].transform.position, a);
                                } 
                            }   
                        }

                        // Forming the bomb sets bombFormation, which stops any later member of
                        // this group from converting again.
                        if (!updateBomb)
                        {
                            AudioManager.PlayBombForm();
                            EffectManager.PlayBombFormation(mindx, jindx, cType);

                            bombFormation = true;

                            if (LevelData.targetMode == 2)
                            {

                                for (int a = 0; a < RowsForBED.Length; a++)
                                {
                                    if (RowsForBED[a] == mindx)
                                    {
                                        int x1 = 0, x2 = 0;

                                        if (a == 0)
                                        {
                                            x1 = RowsForBED[a + 2];
                                            x2 = RowsForBED[a + 1];
                                        }

                                        if (a == (RowsForBED.Length - 1))
                                        {
                                            x1 = RowsForBED[a - 1];
                                            x2 = RowsForBED[a - 2];
                                        }

                                        if (a != 0 && a != (RowsForBED.Length - 1))
                                        {
                                            x1 = RowsForBED[a - 1];
                                            x2 = RowsForBED[a + 1];
                                        }

                                        // RowsForBED entries are reshuffled with the same random
                                        // neighbour choice as the other branches.
                                        int r = UnityEngine.Random.Range(0, 10);

                                        if (r <= 5)
                                        {
                                            RowsForBED[a] = x2;
                                        }
                                        else
                                        {
                                            RowsForBED[a] = x1;
                                        }

                                    }
                                }


                            }
                        }


                        #endregion

                        if (updateBomb)
                        {
                            updateBomb = false;
                        }

                    }

                }

                // A group of exactly five may turn one member into a stripe cube. It has the same
                // two chances as bombs: the member in the shot column, or else the last member at
                // list index 4.
                if ((int) matches[countKey].x == 5 && LevelData.stripesPowerUpEnabled ) {
                    // The shot-column chance applies only until bombFormation is set, which it
                    // also is for stripes.
                    if (mindx == InputManager.shootedColumn && !bombFormation) {
                        GameObject[] tempCubes = new GameObject[(int)matches[countKey].x];

                        // updateStripe blocks the conversion when any member is already a bomb or
                        // stripe; unlike the bomb rules, the frozen step is blocked too.
                        bool updateStripe = false;
                        for (int k = 0; k <= matches[countKey].x - 1; k++)
                        {
                            string memberKey = "match" + i + "" + k;
                            int mindx1 = (int)matches[memberKey].x;
                            int jindx1 = (int)matches[memberKey].y;

                            checkForConcrete(mindx1, jindx1);

                            if (cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color1_B ||
                                cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color2_B ||
                                cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color3_B ||
                                cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color4_B ||
                                cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color5_B ||
                                cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color6_B ||
                                cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color7_B ||
                                cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color8_B)
                            {
                                updateStripe = true;
                            } 

                            if (cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color1_H ||
                             cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color2_H ||
                             cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color3_H ||
                             cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color4_H ||
                             cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color5_H ||
                             cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color6_H ||
                             cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color7_H ||
                             cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color8_H)
                            {
                                updateStripe = true;
                            }

                        }

                        if (!updateStripe)
                        {
                            // Here every member gets a copy first. The first copy in the shot
                            // column is destroyed at once and sets bombFormation, so it never
                            // flies.
                            for (int k = 0; k <= matches[countKey].x - 1; k++)
                            {
                                string memberKey = "match" + i + "" + k;
                                int mindx1 = (int)matches[memberKey].x;
                                int jindx1 = (int)matches[memberKey].y;

                                int cubeType = checkCubeType(cubes[mindx1, jindx1].GetComponent<Cube>().cubeType);

                                tempCubes[k] = makeNewCube(cubeType);

                                tempCubes[k].SetActive(true);

                                if (LevelData.gameMode == 0)
                                    tempCubes[k].transform.parent = theGameWheel.transform;
                                else
                                    tempCubes[k].transform.parent = flatPatternBase.transform;

                                if (mindx1 == InputManager.shootedColumn && !bombFormation) {
                                    bombFormation = true;
                                    nullifyCube(tempCubes[k]);
                                    continue;
                                }

                                tempCubes[k].transform.position = cubes[mindx1, jindx1].transform.position;
                                tempCubes[k].transform.localScale = cubes[mindx1, jindx1].transform.localScale;

                                int saveK = k;

                                // Remaining copies fly onto the current member's cell over 0.4 s
                                // and are destroyed when they arrive.
                                LeanTween.move(tempCubes[k], cubes[mindx, jindx].transform.position, 0.4f)
                                .setEase(LeanTweenType.easeInOutQuad)
                                .setOnComplete(() =>
                                {
                                    nullifyCube(tempCubes[saveK]);
                                });

                                LeanTween.scale(tempCubes[k],
                                    cubes[mindx, jindx].transform.localScale, 0.4f)
                                    .setEase(LeanTweenType.easeInOutQuad);


                            }
                        }


                        #region Update to Normal Bubble

                        // The scale is saved before replacement so the stripe grows back to the
                        // cell's original size.
                        Vector3 tempScale = cubes[mindx, jindx].transform.localScale;
                        int cType = (int)matches[cubeKey].z;

                        if (!updateStripe) {
                            cubes[mindx, jindx].SetActive(false);
                            checkCatacyslmicMatch(mindx, jindx);

                            nullifyCube(cubes[mindx, jindx]);

                            // Stripe types are found by offsetting COLOR1_H_COLOR by the colour
                            // index from the match entry.
                            cubes[mindx, jindx] = makeNewCube(COLOR1_H_COLOR + cType);

                            cubes[mindx, jindx].GetComponent<Cube>().x = mindx;
                            cubes[mindx, jindx].GetComponent<Cube>().y = jindx;

                            cubes[mindx, jindx].transform.parent = columns[mindx].transform;
                            cubes[mindx, jindx].transform.position = Vector3.zero;
                            cubes[mindx, jindx].transform.rotation = Quaternion.identity;

                            // The frozen hit here sits inside the conversion block, so a group
                            // that already holds a special cube leaves the frozen tile unchanged.
                            if (jindx < LevelData.noOfCubeRows && LevelData.targetMode == 1) {
                                if (frozen[mindx, jindx].GetComponent<Frozen>().freezeLevel != 0) {
                                    frozen[mindx, jindx].GetComponent<Frozen>().freezeLevel -= 1;
                                
                                    EffectManager.PlayFreezeBlast(frozen[mindx, jindx].transform.position);
                                    
                                    if (frozen[mindx, jindx].GetComponent<Frozen>().freezeLevel == 0)
                                    {
                                        LevelData.currentFrozen--;
                                        if (LevelData.currentFrozen < 0)
                                            LevelData.currentFrozen = 0;

                                        objectivesDisplay.frozenDisplay.GetComponentInChildren<Text>().text = LevelData.currentFrozen + "";
                                        MenuManager.scaleElementUp(objectivesDisplay.frozenDisplay.gameObject, objectivesDisplay.frozenDisplay.transform.localScale, 1.2f, 1.0f, 0.0f);
                                    }
                                    
                                    EffectManager.PlayScoreEffect(frozen[mindx, jindx].transform.position, 2, 1000 + "");
                                }
                            }

                            // Row height uses the same per-mode formula as the bomb rules.
                            float yPos = 0.0f;

                            if (LevelData.gameMode == 0)
                            {
                                yPos = defaultPosition + jindx * incrPosition + getIncrementPos(jindx);
                            }
                            else if (LevelData.gameMode == 1)
                            {
                                yPos = defaultPositionY + jindx * incrPositionY;
                            }

                            cubes[mindx, jindx].transform.localPosition = new Vector3(0.0f, yPos, 0.0f);

                            cubes[mindx, jindx].transform.localScale = Vector3.zero;
                            cubes[mindx, jindx].transform.localRotation = Quaternion.identity;
                            
                            // The new stripe grows from zero to the saved scale over 0.8 s.
                            LeanTween.scale(cubes[mindx, jindx], tempScale, 0.8f).setEase(LeanTweenType.easeInQuart);

                            cubes[mindx, jindx].SetActive(true);

                            // The converted stripe is marked as not to be destroyed.
                            cubes[mindx, jindx].GetComponent<Cube>().toBeDestroyed = false;

                        }

                        // Collect effects in target mode 3 run even when updateStripe kept the old
                        // cube.
                        if (LevelData.targetMode == 3) {
                            for (int a = 0; a < LevelData.uniqueCollectorNo; a++)
                            {
                                if (checkCubeType(cubes[mindx, jindx].GetComponent<Cube>().cubeType) == LevelData.targetCollectX[a, 0] && 
                                    LevelData.targetCollectX[a, 1] > 0) {
                                    EffectManager.PlayCollectEffect(cubes[mindx, jindx].transform.position, a);
                                } 
                            }   
                        }


                        // Only a newly made stripe plays its sound and effect and sets
                        // bombFormation. No RowsForBED reshuffle happens for stripes.
                        if (!updateStripe)
                        {
                            AudioManager.PlayStripeForm();
                            EffectManager.PlayStripeFormation(mindx, jindx, cType);

                            bombFormation = true;
                        }

                        #endregion

                        if (updateStripe)
                        {
                            updateStripe = false;
                        }

                    }

                    // Fallback for five: on the member at list index 4, a stripe is made if no
                    // member in the shot column formed one.
                    if (j == 4 && !bombFormation) {
                        GameObject[] tempCubes = new GameObject[(int)matches[countKey].x];

                        bool updateStripe = false;
                        for (int k = 0; k <= matches[countKey].x - 1; k++)
                        {
                            string memberKey = "match" + i + "" + k;
                            int mindx1 = (int)matches[memberKey].x;
                            int jindx1 = (int)matches[memberKey].y;

                            checkForConcrete(mindx1, jindx1);

                            if (cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color1_B ||
                                cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color2_B ||
                                cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color3_B ||
                                cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color4_B ||
                                cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color5_B ||
                                cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color6_B ||
                                cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color7_B ||
                                cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color8_B)
                            {
                                updateStripe = true;
                            }

                            if (cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color1_H ||
                             cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color2_H ||
                             cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color3_H ||
                             cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color4_H ||
                             cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color5_H ||
                             cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color6_H ||
                             cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color7_H ||
                             cubes[mindx1, jindx1].GetComponent<Cube>().cubeType == Cube.Type.Color8_H)
                            {
                                updateStripe = true;
                            }

                        }


                        #region First Bubble

                        if(!updateStripe)
                        {
                            for (int k = 0; k <= matches[countKey].x - 1; k++)
                            {

                                string memberKey = "match" + i + "" + k;
                                int mindx1 = (int)matches[memberKey].x;
                                int jindx1 = (int)matches[memberKey].y;

                                int cubeType = checkCubeType(cubes[mindx1, jindx1].GetComponent<Cube>().cubeType);

                                // The copy loop skips the first member whose row index is 4. The
                                // colour index is read before this test but is not used for the
                                // skipped member.
                                if (jindx1 == 4 && !bombFormation)
                                {
                                    bombFormation = true;
                                    continue;
                                }

                                tempCubes[k] = makeNewCube(cubeType);

                                tempCubes[k].SetActive(true);

                                if (LevelData.gameMode == 0)
                                    tempCubes[k].transform.parent = theGameWheel.transform;
                                else
                                    tempCubes[k].transform.parent = flatPatternBase.transform;

                                tempCubes[k].transform.position = cubes[mindx1, jindx1].transform.position;
                                tempCubes[k].transform.localScale = cubes[mindx1, jindx1].transform.localScale;

                                int saveK = k;

                                // Copies fly onto the last member's cell, which becomes the stripe
                                // below.
                                LeanTween.move(tempCubes[k], cubes[mindx,jindx].transform.position, 0.4f)
                                .setEase(LeanTweenType.easeInOutQuad)
                                .setOnComplete(() =>
                                {
                                    nullifyCube(tempCubes[saveK]);
                                });

                                LeanTween.scale(tempCubes[k],
                                    cubes[mindx, jindx].transform.localScale, 0.4f)
                                    .setEase(LeanTweenType.easeInOutQuad);

                            }
                        }


                        #endregion

                        #region Update to Normal Bubble

                        Vector3 tempScale = cubes[mindx, jindx].transform.localScale;
                        // cType again comes from z of the current member's entry.
                        int cType = (int)matches[cubeKey].z;

                        if (!updateStripe) {
                            cubes[mindx, jindx].SetActive(false);
                            checkCatacyslmicMatch(mindx, jindx);

                            nullifyCube(cubes[mindx, jindx]);

                            // The last member's cell is replaced by a stripe of its colour.
                            cubes[mindx, jindx] = makeNewCube(COLOR1_H_COLOR + cType);

                            cubes[mindx, jindx].GetComponent<Cube>().x = mindx;
                            cubes[mindx, jindx].GetComponent<Cube>().y = jindx;

                            cubes[mindx, jindx].transform.parent = columns[mindx].transform;
                            // This branch resets local rather than world position and rotation;
                            // the localPosition set below replaces it either way.
                            cubes[mindx, jindx].transform.localPosition = Vector3.zero;
                            cubes[mindx, jindx].transform.localRotation = Quaternion.identity;

                            // As in the other stripe rule, the frozen hit happens only when the
                            // conversion happens.
                            if (jindx < LevelData.noOfCubeRows && LevelData.targetMode == 1) {
                                if (frozen[mindx, jindx].GetComponent<Frozen>().freezeLevel != 0) {
                                    frozen[mindx, jindx].GetComponent<Frozen>().freezeLevel -= 1;
                                
                                    EffectManager.PlayFreezeBlast(frozen[mindx, jindx].transform.position);
                                    
                                    if (frozen[mindx, jindx].GetComponent<Frozen>().freezeLevel == 0)
                                    {
                                        LevelData.currentFrozen--;
                                        if (LevelData.currentFrozen < 0)
                                            LevelData.currentFrozen = 0;

                                        objectivesDisplay.frozenDisplay.GetComponentInChildren<Text>().text = LevelData.currentFrozen + "";
                                        MenuManager.scaleElementUp(objectivesDisplay.frozenDisplay.gameObject, objectivesDisplay.frozenDisplay.transform.localScale, 1.2f, 1.0f, 0.0f);
                                    }
                                    
                                    EffectManager.PlayScoreEffect(frozen[mindx, jindx].transform.position, 2, 1000 + "");
                                }
                            }

                            // Same per-mode row height.
                            float yPos = 0.0f;

                            if (LevelData.gameMode == 0)
                            {
                                yPos = defaultPosition + jindx * incrPosition + getIncrementPos(jindx);
                            }
                            else if (LevelData.gameMode == 1)
                            {
                                yPos = defaultPositionY + jindx * incrPositionY;
                            }

                            cubes[mindx, jindx].transform.localPosition = new Vector3(0.0f, yPos, 0.0f);

                            cubes[mindx, jindx].transform.localScale = Vector3.zero;
                            cubes[mindx, jindx].transform.localRotation = Quaternion.identity;
                            
                            // The stripe grows in from zero scale, as in the other conversions.
                            LeanTween.scale(cubes[mindx, jindx], tempScale, 0.8f).setEase(LeanTweenType.easeInQuart);

                            cubes[mindx, jindx].SetActive(true);

                            cubes[mindx, jindx].GetComponent<Cube>().toBeDestroyed = false;

                        }

                        // Collect effects follow the same colour and remaining-count rule.
                        if (LevelData.targetMode == 3) {
                            for (int a = 0; a < LevelData.uniqueCollectorNo; a++)
                            {
                                if (checkCubeType(cubes[mindx, jindx].GetComponent<Cube>().cubeType) == LevelData.targetCollectX[a, 0] && 
                                    LevelData.targetCollectX[a, 1] > 0) {
                                    EffectManager.PlayCollectEffect(cubes[mindx, jindx].transform.position, a);
                                } 
                            }
                        }


                        // The stripe sound and effect play, and bombFormation is set, only when
                        // this rule made the stripe.
                        if (!updateStripe)
                        {
                            AudioManager.PlayStripeForm();
                            EffectManager.PlayStripeFormation(mindx, jindx, cType);

                            bombFormation = true;
                        }

                        #endregion

                        if (updateStripe)
                        {
                            updateStripe = false;
                        }

                    }
                }
            }
            
            // The count rises once per resolved group, after all its members. A pass that resolves
            // three groups from combo 0 therefore ends at 3, and later groups in the same pass use
            // the higher count for scoring and power-ups.
            matchComboCount++;
        }

        // countKey still names the last group looked at, and a size above two shakes the wheel.
        // Any exception from the lookup, such as a missing key, is caught and ignored, so only the
        // shake is skipped.
        try{
            if ((int) matches[countKey].x > 2) {
                EffectManager.wheelShake(0);
            }
        }catch(Exception){}

        // Clearing matches gives the next pass an empty dictionary, so its seed check skips the
        // group lookup until new groups are recorded.
        matches.Clear();
    }
}
