/*
 * Builds the loop (mesh) structure of a ventilation network and fits the fan pressure curves used
 * with it. MF_ARR orders airway indices in AirwaysSortedByRQ: other positive-type airways come
 * first, then Type 0 and 10 airways by rising |resistance × flow|, then fan airways, then
 * regulators. MF_BASE walks that order to grow a spanning tree in the Base arrays, and marks each
 * leftover airway as a chord by negating its junction numbers. MF_MSLIST turns each chord into a
 * mesh by climbing the tree from both of its ends until they meet, so it must run after MF_BASE,
 * which must run after MF_ARR. MF_NVP1 and MF_NVP2 fill each mesh's AccumulatedNVP, and MF_LSFAN
 * fits and evaluates a polynomial pressure–flow curve for one fan.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
//***********************************
namespace MFireDLL
{
    public partial class MFireConfig : IDisposable
    {
        ///        *****************************************************************
        ///          ********* STEP 1 : SETUP AIRWAY TYPE AND ARRANGE  *********
        ///        ***************  SORT AIRWAYS BY  R*Q VALUE  **********************
        ///
        ///                  burnAnalysis > 0        MARK FIRE AIRWAYS (BURN GLOBAL DIVERSION ANALYSIS)
        ///                  useAggregateModeling    USE AGGREGATE MODELING
        ///        *****************************************************************
        void MF_ARR(int burnAnalysis, bool useAggregateModeling)
        {
            // Fills AirwaysSortedByRQ from both ends: front grows up from slot 0 and back grows
            // down from the last slot. Example: airways 0, 2 and 4 of Type 0 with |R·Q| of 5, 2
            // and 8, airway 1 a regulator (Type -1) and airway 3 a Type 1 fan airway. Regulator 1
            // lands in slot 4, fan airway 3 in slot 3, and then 2, 0 and 4 fill slots 0–2, giving
            // [2,0,4,3,1].
            int airway, front;
            int back = NumOfAirways - 1;
            front = 0;


            int candidate;
            int fan;
            int fanAirway;
            int fireAirway;
            int minIndex;
            int fire;
            int fanCheck;
            bool isFanAirway;
            bool minFound = false;
            minIndex = 0;
            isFanAirway = false;
            for (airway = 0; airway < NumOfAirways; ++airway)
            {
                // A negative Type marks a regulator. It is parked at the tail so that MF_BASE
                // considers it last.
                if (Airways[airway].Type < 0)
                {
                    AirwaysSortedByRQ[back] = airway;
                    --back;
                    continue;
                }
                else if (Airways[airway].Type == 0 || Airways[airway].Type == 10)
                {
                    // Type 0 and 10 airways are re-tagged as 2 so that the selection loop below
                    // can find them. The key is the absolute R·Q product, so flow direction does
                    // not affect the order.
                    Airways[airway].ResistanceXFlowRate = Math.Abs(Airways[airway].Resistance * Airways[airway].FlowRate);
                    Airways[airway].Type = 2;
                }
                else
                {
                    // A fan airway is held back only when aggregate modeling is on or its Type is
                    // 1. Otherwise it is placed at the front like any other positive-type airway.
                    if (NumOfFans > 0)
                    {
                        isFanAirway = false;
                        for (fanCheck = 0; fanCheck < NumOfFans; ++fanCheck)
                        {
                            if (Fans[fanCheck].AirwayNo == Airways[airway].Number)
                            {
                                if (useAggregateModeling || Airways[airway].Type == 1)
                                {
                                    isFanAirway = true;
                                    break;
                                }
                            }
                        }
                        // Held-back fan airways are placed at the tail by the next loop, just
                        // ahead of the regulators already there.
                        if (isFanAirway) continue;
                    }
                    
                    AirwaysSortedByRQ[front] = airway;
                    ++front;
                }
            }

            // For each airway only the first matching fan is used (break). That fan's Slope and
            // CharacteristicsExceeded are reset, and FanCharacteristic records the airway's array
            // index.
            if (NumOfFans > 0)
            {
                for (fanAirway = 0; fanAirway < NumOfAirways; fanAirway++)
                {
                    for (fan = 0; fan < NumOfFans; fan++)
                    {
                        if (Fans[fan].AirwayNo == Airways[fanAirway].Number)
                        {
                            if (useAggregateModeling || Airways[fanAirway].Type == 1)
                            {
                                Fans[fan].Slope = 0.0;
                                Fans[fan].CharacteristicsExceeded = 0;
                                Fans[fan].FanCharacteristic = fanAirway;
                                AirwaysSortedByRQ[back] = fanAirway;
                                --back;
                                break;
                            }
                        }
                    }
                }
            }

            // Selection sort over the free middle slots. Each pass picks the Type ≥ 2 airway with
            // the smallest ResistanceXFlowRate; on ties the first one found is kept, because only
            // a strictly larger current minimum is replaced. The pass then sets the winner's Type
            // to 0 so it is not picked again. The loop stops once front passes back, so only the
            // slots left between the two ends are filled.
            if (back > front - 1)
            {
                do
                {
                    minFound = false;
                    for (candidate = 0; candidate < NumOfAirways; ++candidate)
                    {
                        
                        if (Airways[candidate].Type >= 2)
                        {
                            if (!minFound)
                            {
                                minIndex = candidate;
                                minFound = true;
                            }

                            if (Airways[minIndex].ResistanceXFlowRate > Airways[candidate].ResistanceXFlowRate) minIndex = candidate;
                        }
                    }

                    AirwaysSortedByRQ[front] = minIndex;
                    ++front;
                    // Airways that came in as Type 0 or 10 all leave as Type 0, so a fire mark is
                    // cleared here and re-applied just below.
                    Airways[minIndex].Type = 0;
                } while (back + 1 > front);
            }
            
            // During burn analysis, the first airway whose Number matches each fire's AirwayNo is
            // tagged Type 10. On the next MF_ARR call it therefore takes the R·Q path again.
            if (burnAnalysis > 0)
            {
                for (fire = 0; fire < NumOfFires; ++fire)
                {
                    for (fireAirway = 0; fireAirway < NumOfAirways; ++fireAirway)
                    {
                        if (Fires[fire].AirwayNo == Airways[fireAirway].Number)
                        {
                            Airways[fireAirway].Type = 10;
                        }
                        else
                            continue;
                        break;
                    }
                }
            }
          
        }


       
        /// <summary>
        /// Grows a spanning tree over the junctions, taking airways in AirwaysSortedByRQ order so
        /// that earlier (low |R·Q|) airways become branches and the rest become chords. Tree slots
        /// fill from the top index down: BaseEndJunctions[k] is a tree junction, and BaseAirways[k]
        /// is the branch that reached it from BaseStartJunctions[k]. That parent junction always
        /// sits at a higher index, and MF_MSLIST relies on this. *errorFlag is set to 1 when a
        /// regulator forced into the tree has no resistance.
        /// </summary>
        unsafe void MF_BASE(int* errorFlag)
        {
            int airway, treeIndex, junction, startFound, rank, endFound;
            bool noneAdded = true;
            // The first sorted airway seeds the tree: its start junction becomes the root in the
            // last slot, and its end junction fills the slot below.
            airway = AirwaysSortedByRQ[0];
            BaseEndJunctions[NumOfJunctions - 1] = Airways[airway].StartJunction;
            BaseStartJunctions[NumOfJunctions - 2] = Airways[airway].StartJunction;
            // A negative StartJunction marks an airway as already used, whether as a branch or a
            // chord; the loop at the end undoes it for every airway. The mark only works for
            // nonzero junction numbers, since negating zero leaves it unchanged.
            Airways[airway].StartJunction = -Airways[airway].StartJunction;
            BaseEndJunctions[NumOfJunctions - 2] = Airways[airway].EndJunction;
            BaseAirways[NumOfJunctions - 2].AirwayIndex = airway;
            BaseAirways[NumOfJunctions - 2].FlowDirection = 1;
            // treeIndex is the 1-based position of the lowest filled tree slot, so the scan below
            // covers 0-based slots treeIndex-1 through NumOfJunctions-1.
            treeIndex = NumOfJunctions - 1;

            // Each pass adds at most one branch and then restarts from the top of the sorted list.
            // The branch chosen is therefore always the earliest airway that touches the tree at
            // exactly one end. Passes stop when a full scan adds nothing, and junctions that no
            // airway can reach are never entered.
            while (true)
            {
                noneAdded = true;
                // Rank starts at 2 because rank 1 is the seed airway.
                for (rank = 2; rank <= NumOfAirways; ++rank)
                {
                    airway = AirwaysSortedByRQ[rank - 1];
                    if (Airways[airway].StartJunction < 0) continue;

                    endFound = 0;
                    startFound = 0;
                    for (junction = treeIndex; junction <= NumOfJunctions; ++junction)
                    {
                        if (Airways[airway].StartJunction == BaseEndJunctions[junction - 1]) startFound = 1;
                        if (Airways[airway].EndJunction == BaseEndJunctions[junction - 1]) endFound = 1;
                    }

                    // Exactly one endpoint is already in the tree, so the airway extends the tree
                    // by one new junction.
                    if (endFound + startFound == 1)
                    {
                        // A regulator taken into the tree is reported as a normal airway, and
                        // outside the MFire2 phase its Type is reset to 0. If its resistance is
                        // below 1E-30, an error is reported and the flag is raised.
                        if (Airways[airway].Type < 0)
                        {
                            // output regulator informaton
                            string text; int regulatorNumber, airwayNumber;
                            regulatorNumber = Airways[airway].Number;
                            text = "\r\n *ATTENTION*   REGULATOR " + RJ(regulatorNumber.ToString("0"), 5) + " HAS TO BE REGARDED AS A NORMAL AIRWAY.\r\n";
                            COutput.OutMsg(text);
                           
                             CLogger.LogMsg(LogSeverityLevel.WARNING,
                            "\r\n *ATTENTION*   REGULATOR " + RJ(regulatorNumber.ToString("0"), 5) + " HAS TO BE REGARDED AS A NORMAL AIRWAY.\r\n");

                             if (this.ActivePhase != MFirePhase.MFire2)
                             {
                                 Airways[airway].Type = 0;
                             }
                             
                             if (Airways[airway].Resistance < 1E-30)
                             {
                                 airwayNumber = Airways[airway].Number;
                                 text = "\r\n * ERROR *  RESISTANCE OF AIRWAY " + RJ(airwayNumber.ToString("0"), 5) + " MUST BE SPECIFIED.\r\n";
                                 COutput.OutMsg(text);

                                 CLogger.LogMsg(LogSeverityLevel.ERROR,
                                 "\r\n * ERROR *  RESISTANCE OF AIRWAY " + RJ(airwayNumber.ToString("0"), 5) + " MUST BE SPECIFIED.\r\n");
                            
                                 *errorFlag = 1;
                             }
                        }

                        --treeIndex;
                        // The new junction always goes into BaseEndJunctions and its tree
                        // neighbour into BaseStartJunctions. When it is the airway's end that is
                        // already in the tree, the pair is swapped and FlowDirection is -1,
                        // meaning the branch runs against the airway's own direction.
                        if (startFound > 0)
                        {
                            BaseStartJunctions[treeIndex - 1] = Airways[airway].StartJunction;
                            BaseEndJunctions[treeIndex - 1] = Airways[airway].EndJunction;
                            BaseAirways[treeIndex - 1].AirwayIndex = airway;
                            BaseAirways[treeIndex - 1].FlowDirection = 1;
                            Airways[airway].StartJunction = -Airways[airway].StartJunction;
                        }
                        else
                        {
                            BaseStartJunctions[treeIndex - 1] = Airways[airway].EndJunction;
                            BaseEndJunctions[treeIndex - 1] = Airways[airway].StartJunction;
                            BaseAirways[treeIndex - 1].AirwayIndex = airway;
                            BaseAirways[treeIndex - 1].FlowDirection = -1;
                            Airways[airway].StartJunction = -Airways[airway].StartJunction;
                        }
                        noneAdded = false;
                        break;
                    }

                    // Both endpoints are already in the tree, so the airway would close a loop and
                    // becomes a chord. Both junction numbers are negated, and the negative
                    // EndJunction is the mark MF_MSLIST looks for. Airways with neither end in the
                    // tree stay unmarked and are retried on later passes.
                    if (endFound + startFound > 1)
                    {
                        Airways[airway].StartJunction = -Airways[airway].StartJunction;
                        Airways[airway].EndJunction = -Airways[airway].EndJunction;
                    }

                }

                if (noneAdded) break;
            }

            // Only the StartJunction signs are restored here; chord EndJunctions stay negative
            // until MF_MSLIST reads them.
            for (airway = 0; airway < NumOfAirways; ++airway)
            {
                Airways[airway].StartJunction = Math.Abs(Airways[airway].StartJunction);
            }
        
           
        }
        /// ********************************************************************************
        /// ***********  STEP 3:  CONTRUCT MESH LIST      **************************************
        /// **************** ***************              ***************************************
        /// ***********          ENTRY  MSLIST
        unsafe void MF_MSLIST(int* errorFlag)
        {
            
            // Turns every chord left by MF_BASE into one mesh: the chord plus the tree path
            // joining its two ends. Meshes is rebuilt from scratch on each call. The old list is
            // kept only long enough to copy AccumulatedNVP by position, and is then disposed.
            int airway, endPos, startPos;
            Mesh mesh;
            int endSearch, startSearch;
            MeshEntry entry;
            List<Mesh> previousMeshes = null;
            mesh = null;
            entry = null;
            startPos = 0;
            endPos = 0;
            
            previousMeshes = Meshes;
            mesh = null;
            entry = null;
            NumOfMeshes = 0;
            Meshes = new List<Mesh>();
            
            for (airway = 0; airway < NumOfAirways; ++airway)
            {
                // A negative EndJunction is MF_BASE's chord mark. Restoring its sign here means
                // each chord yields one mesh per MF_BASE run.
                if (Airways[airway].EndJunction < 0)
                {
                    
                    double previousNVP;
                    int direction, meshAirway;
                    int startNode, endNode;
                   
                    previousNVP = 0.0;
                    Airways[airway].EndJunction = Airways[airway].EndJunction * -1;
                    ++NumOfMeshes;
                    // Mesh k inherits AccumulatedNVP from mesh k of the previous list if that mesh
                    // existed; otherwise it starts at 0. MF_NVP2 measures its change against this
                    // value.
                    if (previousMeshes.Count >= NumOfMeshes)
                    {
                        previousNVP = previousMeshes[NumOfMeshes - 1].AccumulatedNVP;
                    }
                    mesh = new Mesh();
                    mesh.Number = NumOfMeshes; // Loop Number
                    mesh.MeshListCount = 0;
                    mesh.AccumulatedNVP = previousNVP;
                    Meshes.Add(mesh);
                    startNode = Airways[airway].StartJunction;
                    endNode = Airways[airway].EndJunction;
                    meshAirway = airway;
                    direction = 1;
                    // Climbs the tree from both ends of the chord. Each pass appends the current
                    // airway, then finds startNode and endNode in BaseEndJunctions. The node at
                    // the lower index moves up to its parent, and equal positions mean the two
                    // walks have met and the loop is closed. Example: root 1 in slot 3, branches
                    // 1→2 (slot 2), 2→3 (slot 1) and 1→4 (slot 0), and chord 3→4. End 4 climbs to
                    // 1, then start 3 climbs to 2 and on to 1, giving the entries chord, 1→4, 2→3,
                    // 1→2.
                    while (true)
                    {
                        Meshes[NumOfMeshes - 1].MeshListCount = Meshes[NumOfMeshes - 1].MeshListCount + 1;
                        entry = new MeshEntry();
                        entry.AirwayIndex = meshAirway; // mesh's airways list
                        entry.FlowDirection = direction; // mesh's airways flow direction
                        Meshes[NumOfMeshes - 1].MeshList.Add(entry);

                        for (startSearch = 0; startSearch < NumOfJunctions; startSearch++)
                        {
                            if (startNode == BaseEndJunctions[startSearch])
                            {
                                startPos = startSearch;
                                break;
                            }
                        }

                        for (endSearch = 0; endSearch < NumOfJunctions; endSearch++)
                        {
                            if (endNode == BaseEndJunctions[endSearch])
                            {
                                endPos = endSearch;
                                break;
                            }
                        }

                        // The start side takes each branch's stored direction, while the end side
                        // takes the opposite sign. In the example above this gives the chord +1,
                        // 1→4 −1 and 2→3 +1, all relative to the single travel direction
                        // 3→4→1→2→3.
                        if (startPos < endPos)
                        {
                            meshAirway = Math.Abs(BaseAirways[startPos].AirwayIndex);
                            direction = BaseAirways[startPos].FlowDirection;
                            startNode = BaseStartJunctions[startPos];
                            continue;
                        }
                        if (startPos <= endPos)
                            break;

                        meshAirway = Math.Abs(BaseAirways[endPos].AirwayIndex);
                        direction = BaseAirways[endPos].FlowDirection * -1;
                        endNode = BaseStartJunctions[endPos];
                        
                    }
                }
            }

            // The previous list is disposed only if its runtime type implements IDisposable;
            // otherwise it is simply dropped.
            IDisposable disposable = previousMeshes as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
        /// *******************************************************************************
        ///           ****************  SUBROUTINE  LSFAN  ***********************
        ///        *******************************************************************
        ///
        ///        THIS ROUTINE CALCULATES THE LEAST-SQUARES FIT COEFFICIENTS FOR THE
        ///        ABSOLUTE PRESSURE-QUANTITY CHARACTERISTICS OF THE FAN AIRWAYS. THE
        ///        POLYNOMIAL COEFFICIENT VALUES ARE STORED IN THE FAN'S
        ///        LeastSquareCoeff. THESE POLYNOMIALS APPROXIMATE THE (USER-ENTERED)
        ///        FAN AIRWAY PRESSURE-QUANTITY CURVE FOR EACH FAN.
        ///
        ///        IF airFlow .NE. 0.0, THE NEW PRESSURE DROP FOR VALUE airFlow IS
        ///        RETURNED IN pressure AND THE SLOPE IN THE FAN'S Slope. OTHERWISE THE
        ///        NEW PRESSURE VALUES FOR 130 EVENLY SPACED POINTS OF THE FAN
        ///        PRESSURE-QUANTITY CHARACTERISTIC CURVE ARE LOGGED.
        ///
        unsafe void MF_LSFAN(int fanIndex, double airFlow, double* pressure, double temperature, int fitMode, int requestedCoefficients)
        {
            // Fits the fan's pressure–flow data with orthogonal polynomials built by a three-term
            // recurrence, then converts them to ordinary power coefficients in LeastSquareCoeff.
            // It then either evaluates the curve at airFlow, writing *pressure and Slope, or, when
            // airFlow is near zero, logs a 130-point table. DataCount and the coefficient counts
            // must fit the 15-entry work arrays.
            double flow = 0.0, step = 0.0;
            int order;
            double[][] basis;
            int dataCount, next;
            double boundaryFlow;
            double[] norm, alpha;
            int point, col, sample;
            double[] curvePressure;
            int row, firstRowCol;
            double[] variance;
            int coeffIdx, basisRow, sumIdx;
            double[] beta, fitCoeff;
            int candidate, alphaIdx;
            string tableLine, coeffLine;
            double[] curveFlow;
             
            double[] projection = null;
            fitCoeff = null;
            alpha = null;
            beta = null;
            variance = null;
            curvePressure = null;
            curveFlow = null;
            basis = null;
            norm = null;
            coeffLine = null;
            tableLine = null;
            int tableIdx, tableCount, power, termIdx, projIdx;
            double residual;
            int initRow, topDegree;
            int pointCount = 0;
            int printIdx, lineCount, clearCol, hornerStep, clearRow;
            int bestOrder = 0;
            double flowOffset, startFlow, minVariance, flowRange, tableFlow, tablePressure;
            topDegree = 0;
            projection = new double[15];
            fitCoeff = new double[15];
            alpha = new double[15];
            beta = new double[15];
            variance = new double[15];
            curvePressure = new double[130];
            curveFlow = new double[131];
            // basis first holds orthogonal polynomial values at the data points: row j+1 holds p_j
            // and row 0 is the zero polynomial p_-1. After the fit it is reused as the table of
            // power coefficients of those polynomials.
            basis = new double[15][];


            //            DO 1 JJ = 1,15
            for (initRow = 0; initRow < 15; ++initRow)
            {
                basis[initRow] = new double[15];
                for (int initCol = 0; initCol < 15; ++initCol)
                {
                    basis[initRow][initCol] = 0.0;
                }
            }

            norm = new double[15];
            //     CHARACTERISTICS ARE FIRST CHECKED IF THEY ARE GREATER ;
            //     THAN THE CUBIC CAPABILITY. IF THEY ARE GREATER, THEN ;
            //     THE SLOPE AND THE NEW PRESSURE ARE CALCULATED. ;
            Fans[fanIndex].CharacteristicsExceeded = 0;
            dataCount = Fans[fanIndex].DataCount;
            // fitMode 1 skips fitting and reuses the coefficients stored on the fan. In that mode,
            // FanOperatingPointMode is not reset either.
            if (fitMode != 1)
            {

                //      INITIALIZE SUMS ;


                FanOperatingPointMode = 0;
                for (int x = 0; x < 15; ++x)
                {
                    alpha[x] = 0.0;
                }
                // Calculate Fan Least Square Degree
                bool fitted = false;
                // With two points or fewer the fit is a straight line: one point gives a constant,
                // and two points with different flows give the line through both. Example: (0, 10)
                // and (10, 0) give coefficient 0 = (10·10 − 0·0)/10 = 10 and coefficient 1 = (0 −
                // 10)/10 = −1. Two points with equal flow fall through to the general fit.
                if (dataCount <= 2)
                {
                    Fans[fanIndex].LeastSquareDegree = 1;
                    NumOfFanCoefficients = 2;
                    Fans[fanIndex].CoeffCount = NumOfFanCoefficients;
                    if (dataCount == 1)
                    {
                        Fans[fanIndex].LeastSquareCoeff[0] = Fans[fanIndex].PressureData[0];
                        Fans[fanIndex].LeastSquareCoeff[1] = 0.0;
                        fitted = true;
                    }
                    else if (Fans[fanIndex].AirFlowData[0] != Fans[fanIndex].AirFlowData[1])
                    {
                        Fans[fanIndex].LeastSquareCoeff[0] = 
                            (Fans[fanIndex].PressureData[0] * Fans[fanIndex].AirFlowData[1] - Fans[fanIndex].PressureData[1] * Fans[fanIndex].AirFlowData[0]) / (Fans[fanIndex].AirFlowData[1] - Fans[fanIndex].AirFlowData[0]);
                        Fans[fanIndex].LeastSquareCoeff[1] = (Fans[fanIndex].PressureData[1] - Fans[fanIndex].PressureData[0]) / (Fans[fanIndex].AirFlowData[1] - Fans[fanIndex].AirFlowData[0]);
                        fitted = true;
                    }
                }

                if (!fitted)
                {
                    residual = 0.0;
                    
                    //         ACCUMULATE SUMS FOR EACH FAN ;
                    
                    for (sumIdx = 0; sumIdx < dataCount; ++sumIdx)
                    {
                        // residual starts as the sum of squared pressures. Each fitted term then
                        // subtracts fitCoeff²·norm, leaving the squared error of the fit so far.
                        residual = residual + Fans[fanIndex].PressureData[sumIdx] * Fans[fanIndex].PressureData[sumIdx];
                        basis[0][sumIdx] = 0.0;
                        basis[1][sumIdx] = 1.0;
                    }
                    // norm[0] is the squared norm of p_0 = 1, which is the number of points;
                    // beta[0] multiplies the zero polynomial and is 0.
                    norm[0] = dataCount;
                    beta[0] = 0.0;
                    // The default is four terms (a cubic), or one fewer than the data count when
                    // there are fewer than five points. Any positive requestedCoefficients
                    // overrides both.
                    NumOfFanCoefficients = 4;
                    if (dataCount < 5) NumOfFanCoefficients = dataCount - 1;
                    if (requestedCoefficients > 0)
                        NumOfFanCoefficients = requestedCoefficients;

                    bool varianceReached = false;
                    // For each order, projecting the pressures on p_order gives fitCoeff =
                    // projection/norm. The variance is the remaining squared error divided by
                    // dataCount − (order+1), and the search stops at the first order whose
                    // variance is 1E-6 or less. Example: three collinear points give variance 0 at
                    // order 1, so a straight line is kept.
                    for (order = 0; order < NumOfFanCoefficients; ++order)
                    {
                        next = order + 1;
                        projection[order] = 0.0;
                        for (projIdx = 0; projIdx < dataCount; ++projIdx)
                        {
                            projection[order] = projection[order] + Fans[fanIndex].PressureData[projIdx] * basis[next][projIdx];
                        }
                        fitCoeff[order] = projection[order] / norm[order];
                        residual = residual - fitCoeff[order] * fitCoeff[order] * norm[order];
                        variance[order] = residual / (dataCount - (order + 1));
                        if (variance[order] <= 1.0E-6)
                        {
                            bestOrder = order;
                            varianceReached = true;
                            break;
                        }

                        // The next polynomial is built only when another order remains to be
                        // tried.
                        if (order >= NumOfFanCoefficients - 1) break;
                        // alpha and beta drive the recurrence p_{k+1}(x) = (x − alpha_k)·p_k(x) −
                        // beta_k·p_{k−1}(x), with alpha_k = Σx·p_k²/norm_k and beta_{k+1} =
                        // norm_{k+1}/norm_k. These values make each new polynomial orthogonal to
                        // the earlier ones over the data points.
                        alpha[order] = 0.0;
                        for (alphaIdx = 0; alphaIdx < dataCount; ++alphaIdx)
                        {
                            alpha[order] = alpha[order] + Fans[fanIndex].AirFlowData[alphaIdx] * basis[next][alphaIdx] * basis[next][alphaIdx];
                        }
                        alpha[order] = alpha[order] / norm[order];
                        norm[next] = 0.0;
                        for (sample = 0; sample < dataCount; ++sample)
                        {
                            basis[next + 1][sample] = (Fans[fanIndex].AirFlowData[sample] - alpha[order]) * basis[next][sample] - beta[order] * basis[order][sample];
                            norm[next] = norm[next] + basis[next + 1][sample] * basis[next + 1][sample];
                        }
                        beta[next] = norm[next] / norm[order];
                    }

                    // Without an early stop, the order with the smallest variance wins. On ties
                    // the lower order is kept, because only a strictly smaller variance replaces
                    // it.
                    if (!varianceReached)
                    {
                        minVariance = variance[0];
                        bestOrder = 0;
                        for (candidate = 1; candidate < NumOfFanCoefficients; ++candidate)
                        {
                            if (minVariance <= variance[candidate]) continue;
                            bestOrder = candidate;
                            minVariance = variance[candidate];
                        }
                    }

                    COutput.OutMsg("\r\n                  SIGMA2= " + RJ(variance[bestOrder].ToString(" #.0000000E+00"), 14) + "\r\n");
                    // The fit keeps bestOrder+1 terms, so the degree is one less. Degree 0 is
                    // stored as a degree-1 polynomial with zero slope, whose constant fitCoeff[0]
                    // is the mean pressure.
                    NumOfFanCoefficients = bestOrder + 1;
                    Fans[fanIndex].CoeffCount = NumOfFanCoefficients;
                    Fans[fanIndex].LeastSquareDegree = NumOfFanCoefficients - 1;
                    if (Fans[fanIndex].LeastSquareDegree <= 0)
                    {
                        Fans[fanIndex].LeastSquareDegree = 1;
                        Fans[fanIndex].LeastSquareCoeff[0] = fitCoeff[0];
                        Fans[fanIndex].LeastSquareCoeff[1] = 0.0;
                    }
                    else
                    {
                        //       NOW CALCULATE THE REMAINING COEFFICIENTS BY BACK ;
                        //       SUBSTITUTION
                        for (basisRow = 0; basisRow < NumOfFanCoefficients; ++basisRow)
                        {
                            for (clearCol = 0; clearCol <= basisRow; ++clearCol)
                                basis[basisRow][clearCol] = 0.0;
                            basis[basisRow][basisRow + 1] = 1.0;
                        }


                        // These loops expand the recurrence row by row. Constant terms use −alpha
                        // times the previous polynomial's term and −beta times the one before it.
                        // Higher rows also add the x^(r−1) coefficient of the previous polynomial,
                        // because multiplying by x raises every power by one.
                        for (firstRowCol = 0; firstRowCol < Fans[fanIndex].LeastSquareDegree; ++firstRowCol)
                        {
                            basis[0][firstRowCol + 2] = -1.0 * basis[0][firstRowCol + 1] * alpha[firstRowCol] - basis[0][firstRowCol] * beta[firstRowCol];
                        }


                        for (row = 1; row < Fans[fanIndex].LeastSquareDegree; ++row)
                        {
                            
                            for (col = row; col < Fans[fanIndex].LeastSquareDegree; ++col)
                            {
                                basis[row][col + 2] = basis[row - 1][col + 1] - basis[row][col + 1] * alpha[col] - basis[row][col] * beta[col];
                            }
                        }


                        // Each power coefficient is Σ_k fitCoeff[k]·(coefficient of x^i in p_k),
                        // turning the orthogonal fit into c0 + c1·x + c2·x² + ….
                        for (coeffIdx = 0; coeffIdx < NumOfFanCoefficients; ++coeffIdx)
                        {
                            Fans[fanIndex].LeastSquareCoeff[coeffIdx] = 0.0;
                            for (termIdx = 0; termIdx < NumOfFanCoefficients; ++termIdx)
                            {
                                Fans[fanIndex].LeastSquareCoeff[coeffIdx] = Fans[fanIndex].LeastSquareCoeff[coeffIdx] + basis[coeffIdx][termIdx + 1] * fitCoeff[termIdx];
                            }
                        }
                        Fans[fanIndex].CurveFittingDone = 1;
                        COutput.OutMsg(" ENTER FAN CURVE FITTING\r\n");
                    }
                }
            }

            //         CALCULATE AND PRINT COEFFICIENT VALUES  ;
            //     ENTRY COEFPR ;
            if (FanOperatingPointMode == 0)
            {
                coeffLine = "0                 COEFFICIENTS\r\n\r\n        ";
                lineCount = 0;
                for (printIdx = 0; printIdx <= NumOfFanCoefficients - 1; ++printIdx)
                {
                    coeffLine = coeffLine + RJ(Fans[fanIndex].LeastSquareCoeff[printIdx].ToString("0.0000000E+00"), 18);
                    lineCount = lineCount + 1;
                    if (lineCount < 6) continue;
                    COutput.OutMsg(coeffLine + "\r\n");
                    coeffLine = "        ";
                    lineCount = 0;
                }

                COutput.OutMsg(coeffLine + "\r\n");
            }


            bool evaluateCurve = true;
            // A near-zero airFlow requests the table: 130 points spaced one 120th of the range
            // between the first and last data flows, starting five steps below the first flow.
            // Example: data flows from 0 to 120 give a step of 1 and flows −5 through 124.
            if (Math.Abs(airFlow) < 1.0E-6)
            {
                flowRange = Fans[fanIndex].AirFlowData[dataCount - 1] - Fans[fanIndex].AirFlowData[0];
                step = flowRange / 120.0;
                Fans[fanIndex].Slope = 0.0;
                startFlow = Fans[fanIndex].AirFlowData[0] - 5.0 * step;
                curveFlow[0] = startFlow;
                flow = startFlow;
                pointCount = 130;
            }
            else
            {
                //         FAN AIRFLOW SET TO PRESSURE FAN OP. PT. !;
                FanOperatingPointMode = 1;
                //         FAN CURVE BOUNDARY   1=UPPER & LOWER  2=UPPER ONLY  3=NO   ;
                if (FanCurveBoundry == 1)
                {
                    if (airFlow <= Fans[fanIndex].AirFlowData[0])
                    {
                        boundaryFlow = 0.0;
                        flowOffset = airFlow - Fans[fanIndex].AirFlowData[0];
                        flow = airFlow;
                        Fans[fanIndex].Slope = Fans[fanIndex].LeastSquareCoeff[1] + 2.0 * Fans[fanIndex].LeastSquareCoeff[2] * boundaryFlow + 3.0 * Fans[fanIndex].LeastSquareCoeff[3] * (boundaryFlow * boundaryFlow);
                        *pressure = Fans[fanIndex].PressureData[0] + flowOffset * Fans[fanIndex].Slope;
                        *pressure = *pressure * (ReferenceTemperature + 460.0) / (temperature + 460.0);
                        Fans[fanIndex].CharacteristicsExceeded = 1;
                        evaluateCurve = false;
                    }
                    else if (airFlow >= Fans[fanIndex].AirFlowData[dataCount - 1])
                    {
                        boundaryFlow = Fans[fanIndex].AirFlowData[dataCount - 1];
                        flowOffset = airFlow - Fans[fanIndex].AirFlowData[dataCount - 1];
                        flow = airFlow;
                        Fans[fanIndex].Slope = Fans[fanIndex].LeastSquareCoeff[1] + 2.0 * Fans[fanIndex].LeastSquareCoeff[2] * boundaryFlow + 3.0 * Fans[fanIndex].LeastSquareCoeff[3] * boundaryFlow * boundaryFlow;
                        *pressure = Fans[fanIndex].PressureData[dataCount - 1] + flowOffset * Fans[fanIndex].Slope;
                        *pressure = *pressure * ((ReferenceTemperature + 460.0) / (temperature + 460.0));
                        Fans[fanIndex].CharacteristicsExceeded = 1;
                        evaluateCurve = false;
                    }
                    else
                    {
                        flow = airFlow;
                        Fans[fanIndex].Slope = 0.0;
                        pointCount = 1;
                    }
                }
                else if (FanCurveBoundry == 2)
                {
                    //    in this routine only uppper CURVE boundary can b6 accepted ;
                    if (airFlow >= Fans[fanIndex].AirFlowData[dataCount - 1])
                    {
                        *pressure = Fans[fanIndex].PressureData[dataCount - 1];
                        Fans[fanIndex].Slope = 0.0;
                        Fans[fanIndex].CharacteristicsExceeded = 1;
                        evaluateCurve = false;
                    }
                    else if (airFlow <= Fans[fanIndex].AirFlowData[0])
                    {
                        boundaryFlow = 0.0;
                        flowOffset = airFlow - Fans[fanIndex].AirFlowData[0];
                        flow = airFlow;
                        Fans[fanIndex].Slope = Fans[fanIndex].LeastSquareCoeff[1] + 2.0 * Fans[fanIndex].LeastSquareCoeff[2] * boundaryFlow + 3.0 * Fans[fanIndex].LeastSquareCoeff[3] * boundaryFlow * boundaryFlow;
                        *pressure = Fans[fanIndex].PressureData[0] + boundaryFlow * Fans[fanIndex].Slope;
                        *pressure = *pressure * (ReferenceTemperature + 460.0) / (temperature + 460.0);
                        Fans[fanIndex].CharacteristicsExceeded = 1;
                        evaluateCurve = false;
                    }
                    else
                    {
                        flow = airFlow;
                        Fans[fanIndex].Slope = 0.0;
                        pointCount = 1;
                    }
                }
                else if (FanCurveBoundry == 3)
                {
                    if (airFlow >= Fans[fanIndex].AirFlowData[dataCount - 1])
                    {
                        *pressure = Fans[fanIndex].PressureData[dataCount - 1];
                        Fans[fanIndex].Slope = 0.0;
                        Fans[fanIndex].CharacteristicsExceeded = 1;
                        evaluateCurve = false;
                    }
                    else if (airFlow <= Fans[fanIndex].AirFlowData[0])
                    {
                        *pressure = Fans[fanIndex].PressureData[0];
                        Fans[fanIndex].Slope = 0.0;
                        Fans[fanIndex].CharacteristicsExceeded = 1;
                        evaluateCurve = false;
                    }
                    else
                    {
                        flow = airFlow;
                        Fans[fanIndex].Slope = 0.0;
                        pointCount = 1;
                    }
                }
            }

            // Evaluates the polynomial by Horner's rule: start from the top coefficient times
            // flow, fold in each lower coefficient and multiply by flow again, then add the
            // constant. In operating-point mode the derivative is built the same way from k·c_k
            // terms, and no temperature scaling is applied here. Example: c = 10, −0.5, −0.01 at
            // flow 10 gives pressure (−0.1 − 0.5)·10 + 10 = 4 and slope 2·(−0.01)·10 − 0.5 = −0.7.
            if (evaluateCurve)
            {
                topDegree = Fans[fanIndex].LeastSquareDegree - 1;
                for (point = 0; point < pointCount; ++point)
                {
                    curvePressure[point] = Fans[fanIndex].LeastSquareCoeff[topDegree + 1] * flow;
                    if (topDegree >= 1)
                    {
                        power = topDegree;
                        for (hornerStep = 1; hornerStep <= topDegree; ++hornerStep)
                        {
                            curvePressure[point] = (curvePressure[point] + Fans[fanIndex].LeastSquareCoeff[power]) * flow;
                            if (FanOperatingPointMode == 1)
                            {
                                Fans[fanIndex].Slope = (Fans[fanIndex].Slope + (power + 1) * Fans[fanIndex].LeastSquareCoeff[power + 1]) * flow;
                            }
                            --power;
                        }
                    }
                    curvePressure[point] = curvePressure[point] + Fans[fanIndex].LeastSquareCoeff[0];
                    Fans[fanIndex].Slope = Fans[fanIndex].Slope + Fans[fanIndex].LeastSquareCoeff[1];
                    if (FanOperatingPointMode == 1)
                    {
                        *pressure = curvePressure[0];
                    }
                    // curveFlow has 131 slots because the flow after the last point is stored as
                    // well. step stays 0 in operating-point mode, so flow remains at airFlow.
                    curveFlow[point + 1] = flow + step;
                    flow = curveFlow[point + 1];
                }

                if (FanOperatingPointMode == 1)
                {
                  
                }
                else
                {
                    // Logs five flow/pressure pairs per line at INFO level; any partial last line
                    // is logged after the loop.
                    tableLine = " ";
                    tableCount = 0;
                    // The table always prints 130 entries. It only runs when FanOperatingPointMode
                    // is 0, which is exactly when all 130 points were computed.
                    for (tableIdx = 0; tableIdx < 130; ++tableIdx)
                    {
                        tablePressure = curvePressure[tableIdx];
                        tableFlow = curveFlow[tableIdx];
                        tableLine = tableLine + RJ(tableFlow.ToString(".00000"), 8) + RJ(tablePressure.ToString(".00"), 6);
                        tableCount = tableCount + 1;
                        if (tableCount < 5) continue;
                        CLogger.LogMsg(LogSeverityLevel.INFO, tableLine + "\r\n");
                        tableLine = " ";
                        tableCount = 0;
                    }

                    if (tableCount > 0)
                    {

                        CLogger.LogMsg(LogSeverityLevel.INFO, tableLine + "\r\n");
                    }
                }
            }
           
            projection = null;
            fitCoeff = null;
            alpha = null;
            beta = null;
            variance = null;
            curvePressure = null;
            curveFlow = null;
            for (clearRow = 0; clearRow < 15; ++clearRow)
            {
                basis[clearRow] = null;
            }
            basis = null;
            norm = null;
        }
        //*************************************************
        void MF_NVP1()
        {
            // Computes each mesh's natural ventilation pressure from junction temperatures and
            // elevations. Each airway's elevation change, signed by its mesh FlowDirection, is
            // weighted by the mean of its two junction temperatures offset by 460. The mesh mean
            // temperature is √|Σ T·dh / Σ dh/T|, and AccumulatedNVP = Σ T·dh · ReferenceDensity /
            // (5.2 · mean).
            int junction, meshIdx, entryIdx;
            double meanTemperature, inverseSum, weightedSum, endTemperature;
            double startTemperature = 0.0;
            endTemperature = 0.0;
            double heightDiff;
            int airwayIdx;
            double endElevation;
            double startElevation = 0.0;
            endElevation = 0.0;

             for (meshIdx = 0; meshIdx < NumOfMeshes; meshIdx++)
             {
                 // With OmitJunctions at 1 or more, every mesh is skipped and each AccumulatedNVP
                 // keeps its current value.
                 if (OmitJunctions >= 1) continue;
                 weightedSum = 0.0;
                 inverseSum = 0.0;
                 for (entryIdx = 0; entryIdx < Meshes[meshIdx].MeshListCount; entryIdx++)
                 {
                     airwayIdx = Meshes[meshIdx].MeshList[entryIdx].AirwayIndex;
                     // Scans all junctions for the airway's two ends. If an end number matches no
                     // junction, the temperature and elevation from the previous airway are
                     // reused.
                     for (junction = 0; junction < NumOfJunctions; ++junction)
                     {
                         if (Airways[airwayIdx].StartJunction == Junctions[junction].Number)
                         {
                             startTemperature = Junctions[junction].Temperature + 460.0;
                             startElevation = Junctions[junction].Elevation;
                         }
                         else if (Airways[airwayIdx].EndJunction == Junctions[junction].Number)
                         {
                             endTemperature = Junctions[junction].Temperature + 460.0;
                             endElevation = Junctions[junction].Elevation;
                         }
                     }
                     heightDiff = (endElevation - startElevation) * Meshes[meshIdx].MeshList[entryIdx].FlowDirection;
                     weightedSum = weightedSum + 0.5 * (startTemperature + endTemperature) * heightDiff;
                     inverseSum = inverseSum + heightDiff / (0.5 * (startTemperature + endTemperature));
                 }
                 // A near-zero Σ dh/T falls back to the reference temperature, as does a near-zero
                 // mean. Example: legs of +100 at 500 and −100 at 550 give Σ T·dh = −5000 and Σ
                 // dh/T ≈ 0.01818, so the mean is about √275000 ≈ 524.4.
                 if (Math.Abs(inverseSum) <= 1.0E-6)
                 {
                     meanTemperature = ReferenceTemperature + 460.0;
                 }
                 else
                 {
                     meanTemperature = Math.Abs(Math.Sqrt(Math.Abs(weightedSum / inverseSum)));
                 }
                 if (Math.Abs(meanTemperature) <= 1.0E-6)
                 {
                     meanTemperature = ReferenceTemperature + 460.0;
                 }

                 Meshes[meshIdx].AccumulatedNVP = weightedSum * ReferenceDensity / (5.2 * meanTemperature);
             }
        }
        //*************************************************
        void MF_NVP2()
        {
            // Recomputes each mesh's AccumulatedNVP from the airways' TemperatureByElevation
            // values, signed by FlowDirection. SumOfNVPCorrection totals the absolute change from
            // the previous values; for example, a mesh going from 2.0 to 1.5 adds 0.5.
            SumOfNVPCorrection = 0;
            for (int meshIdx = 0; meshIdx < NumOfMeshes; meshIdx++)
            {
                int entryIdx;
                double sum;
                int airwayIdx;
                double previousNVP = Meshes[meshIdx].AccumulatedNVP;
                sum = 0.0;
                for (entryIdx = 0; entryIdx < Meshes[meshIdx].MeshListCount; entryIdx++)
                {
                    airwayIdx = Math.Abs(Meshes[meshIdx].MeshList[entryIdx].AirwayIndex);
                    sum = sum + Airways[airwayIdx].TemperatureByElevation * Meshes[meshIdx].MeshList[entryIdx].FlowDirection;
                }
                // The sum's sign is flipped and it is divided by 5.2, the same divisor used in
                // MF_NVP1.
                Meshes[meshIdx].AccumulatedNVP = -1.0 * sum / 5.2;
                SumOfNVPCorrection = SumOfNVPCorrection + Math.Abs(previousNVP - Meshes[meshIdx].AccumulatedNVP);
            }

        }
    }
}
