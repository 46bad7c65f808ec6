/*
 * Draws panelist samples against quota tables, where each quota row names the answers a panelist
 * must have given and a target count to fill. For every row, the matching panelists are cut down
 * to those in the sampling pool. The row's target is then filled, and GetPanelistByPriority picks
 * among them by bucket priority, at random within a bucket, when there are enough to meet it. Rows
 * are processed in table order and each row skips panelists already taken, so earlier rows claim
 * shared panelists first. Picks are merged into one distinct list capped at samplesize, and
 * exceptions are logged (except in GetPanelistforSingleQus) and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PMSBL.Common;
using System.Data;
using PMSDAL;
using PMSDAL.ProfilingAndSelection;
using PMSBL.Entity;
using System.Collections;
using PMSLIB;

namespace PMSBL.Manager
{
    public partial class PanelistProfilingDataManager : BaseParentChildEntity<PMSBL.Entity.PanelistProfilingData>
    {
        #region "Draw"
        /// <summary>
        /// Multi-question quota draw: a panelist qualifies for a row only by matching every
        /// answered column of that row. The row's QlevelCount cell is read as its target and then
        /// overwritten with the number actually drawn for it, capped at samplesize, so the caller
        /// can read back per-row fill counts.
        /// </summary>
        public List<int> DrawSamplePanelistsNested(DataTable quotaTable, List<QueryOutput> outputList, List<SamplingPanelists> overallPanelistIds, int sampleId, int samplesize)
        {
            SelectionCriteriaManager criteriaManager = new SelectionCriteriaManager();
            List<int> finalresults = new List<int>();

            try
            {
                criteriaManager.AppendGetSetAfterProcName = true;
                List<ExpressionOutput> finalexpressionoutputList = new List<ExpressionOutput>();
                List<KeyValuePair<string, object>> sampleIdmeta = new List<KeyValuePair<string, object>>();
                sampleIdmeta.Add(new KeyValuePair<string, object>("@SampleId", sampleId));
                List<SelectionCriteria> lstSelection = criteriaManager.Get(sampleIdmeta);
                SelectionCriteria currentselectionCretira = new SelectionCriteria();
                string GlobalexpressionText = string.Empty;
                if (lstSelection != null)
                {
                    // When the criteria list is empty, a fresh SelectionCriteria is passed on, so
                    // GenerateFinalExpression still runs with its default CombinedFinalExpression.
                    if (lstSelection.Count > 0)
                        currentselectionCretira = lstSelection.FirstOrDefault();
                    GlobalexpressionText = GenerateFinalExpression(currentselectionCretira.CombinedFinalExpression);
                }
                // Lazy query over the caller's list, so it is re-evaluated at every Intersect
                // below; entries with PanelistId 0 never take part in matching.
                var vOverallPanelistIds = overallPanelistIds.Where(Qus => Qus.PanelistId != 0).Select(Qus => Qus.PanelistId);

                DataColumn identifier = quotaTable.Columns["QlevelCount"];
                foreach (DataRow row in quotaTable.Rows)
                {
                    List<int> _priorityIds = new List<int>();
                    // Open-ended rows draw nobody: _priorityIds stays empty, so their QlevelCount
                    // is rewritten to 0.
                    if (!row["IsOpenEnded"].ToBooleanSafe())
                    {
                        List<ExpressionOutput> Alloutputid = new List<ExpressionOutput>();
                        int length = 1;
                        int columns = row.Table.Columns.Count;
                        for (int i = 0; i < columns; i++)
                        {
                            ExpressionOutput outputexp = new ExpressionOutput();

                            //Find those panelists who have opted for a specific response to a specific question
                            // ... for e.g. panelists who have opted for 'Hi'(row[i]) as response to Question '1. Choose Any' (row.Table.Columns[i].ColumnName)
                            var vPanelistIds = outputList.Where(qus => qus.AnswerText.ToStringSafe().Trim() == row[i].ToStringSafe().Trim() && ((row.Table.Columns[i].ColumnName.ToStringSafe().ToLower() != "quota") && (row.Table.Columns[i].ColumnName.ToStringSafe().ToLower() != "qlevelcount") && (row.Table.Columns[i].ColumnName.ToStringSafe().ToLower() != "overallcount") && (row.Table.Columns[i].ColumnName.ToStringSafe().ToLower() != "id"))).Select(qus => qus.PanelistIds).ToList().FirstOrDefault();
                            // Bookkeeping columns (quota, qlevelcount, overallcount, id) and
                            // columns whose cell text matches no answer yield null and are
                            // skipped, so they do not narrow the row; only the first QueryOutput
                            // with matching text is used.
                            if (vPanelistIds != null)
                            {
                                var vCommonIds = vPanelistIds.Intersect(vOverallPanelistIds);

                                // ElementId numbers only the matched columns, starting at 1, in
                                // column order.
                                outputexp.ElementId = length;
                                outputexp.PanelistIds = new List<int>(vCommonIds);

                                Alloutputid.Add(outputexp);
                                length++;
                            }
                        }
                        int toBeFilled = row[identifier].ToIntSafe();

                        // This folds the per-column lists pairwise, so a panelist must match every
                        // answer in the row. For example, lists A, B, C give (A ∩ B) ∩ C. A single
                        // matching column forms no pair and is the output itself.
                        Stack<List<int>> stack = new Stack<List<int>>();
                        // With no matched column the output stays empty and the row draws nobody;
                        // with exactly one, its list is used as is because the fold below never
                        // forms a pair.
                        List<int> output = Alloutputid.Count == 1 ? Alloutputid[0].PanelistIds : new List<int>();
                        foreach (var list in Alloutputid)
                        {
                            if (stack.Count != 2)
                                stack.Push(list.PanelistIds);
                            if (stack.Count == 2)
                            {
                                var first = stack.Pop();
                                var second = stack.Pop();
                                output = second.Intersect(first).ToList();
                                stack.Push(output);
                            }
                        }
                        int[] outarray = output.ToArray();

                        // This branch runs while nothing has been drawn yet, which includes later
                        // rows when every earlier row drew no one.
                        if (finalresults.Count == 0)
                        {
                            List<int> filledExp = new List<int>(outarray);

                            // Priority selection is used only when the candidates can meet the
                            // target; with fewer candidates all of them are kept and the row is
                            // under-filled. For example, target 5 with 3 candidates keeps all 3.
                            if (filledExp.Count >= toBeFilled)
                            {
                                filledExp = GetPanelistByPriority(overallPanelistIds, filledExp, toBeFilled);
                                finalresults = new List<int>(filledExp);
                                _priorityIds = finalresults;
                            }
                            else
                            {
                                finalresults = new List<int>(filledExp);
                                _priorityIds = finalresults;
                            }
                        }
                        else
                        {
                            List<int> filledExp = new List<int>(outarray);

                            // Removes panelists already drawn by earlier rows so each panelist
                            // fills at most one row. For example, candidates {1,2,3,4} with {2,4}
                            // already drawn leave {1,3}.
                            var dd = filledExp.Except(finalresults);
                            filledExp = new List<int>(dd);

                            if (filledExp.Count >= toBeFilled)
                            {
                                filledExp = GetPanelistByPriority(overallPanelistIds, filledExp, toBeFilled);
                            }
                            // Holds only this row's new picks, which is what gets written back as
                            // the row's count.
                            _priorityIds = filledExp;  // For Identifier
                            var uu = finalresults.Union(filledExp);
                            finalresults = new List<int>(uu);
                        }
                    }

                    // For example, with samplesize 10 and 14 new picks, the first 10 are kept and
                    // the row's QlevelCount becomes 10.
                    if (_priorityIds.Count > samplesize)
                    {
                        _priorityIds = _priorityIds.GetRange(0, samplesize);
                        row[identifier] = _priorityIds.Count.ToIntSafe();// Because identifier getting updated with totalcount
                    }
                    else
                    {
                        row[identifier] = _priorityIds.Count.ToIntSafe();
                    }


                    // Applied after every row, so once the running list reaches samplesize, later
                    // rows' picks are dropped by GetRange, which keeps the earliest entries.
                    if (finalresults.Count > samplesize)
                    {
                        finalresults = finalresults.GetRange(0, samplesize);

                    }
                    else
                    {
                        finalresults = new List<int>(finalresults);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }
            return finalresults;
        }

        /// <summary>
        /// Single-question quota draw: each row's first cell is matched, after trimming, against
        /// the answer text, and QlevelCount gives the target. Row counts are not written back, and
        /// the samplesize cap is applied once after all rows.
        /// </summary>
        public List<int> GetPanelistforSingleQusNested(List<QueryOutput> outputList, DataTable quotaTable, int samplesize, List<SamplingPanelists> overallPanelistIds)
        {
            SelectionCriteriaManager criteriaManager = new SelectionCriteriaManager();
            List<int> finalresults = new List<int>();
            try
            {
                // Removes pool entries whose bucket is not included, and removes any entry sharing
                // a PanelistId with one. This changes the caller's list. It is skipped when the
                // excluded entries are as many as the whole list. For example, 10 entries with 3
                // excluded lose 3, but 10 entries all excluded keep all 10.
                List<SamplingPanelists> Excludepanelist = overallPanelistIds.Where(Qus1 => Qus1.PanelistId != 0 && Qus1.IsBucketIncluded == 0).ToList();
                if (Excludepanelist.Count() < overallPanelistIds.Count())
                {
                    overallPanelistIds.RemoveAll(a => Excludepanelist.Exists(w => w.PanelistId == a.PanelistId));
                }

                var vOverallPanelistIds = overallPanelistIds.Where(Qus => Qus.PanelistId != 0).Select(Qus => Qus.PanelistId);

                DataColumn identifier = quotaTable.Columns["QlevelCount"];
                foreach (DataRow row in quotaTable.Rows)
                {
                    List<ExpressionOutput> Alloutputid = new List<ExpressionOutput>();
                    int length = 1;
                    int columns = row.Table.Columns.Count;

                    ExpressionOutput outputexp = new ExpressionOutput();

                    //Find those panelists who have opted for a specific response to a specific question
                    // ... for e.g. panelists who have opted for 'Hi'(row[i]) as response to Question '1. Choose Any' (row.Table.Columns[i].ColumnName)
                    var vPanelistIds = outputList.Where(qus => qus.AnswerText.ToStringSafe().Trim() == row[0].ToStringSafe().Trim()).Select(qus => qus.PanelistIds).ToList().FirstOrDefault() ?? Enumerable.Empty<int>();
                    var vCommonIds = vPanelistIds.Intersect(vOverallPanelistIds);

                    int toBeFilled = row[identifier].ToIntSafe();

                    List<int> filledExp = new List<int>(vCommonIds);

                    // The first row that yields candidates takes up to its target; later rows take
                    // only panelists not drawn before.
                    if (finalresults.Count == 0)
                    {
                        if (filledExp.Count >= toBeFilled)
                        {
                            filledExp = GetPanelistByPriority(overallPanelistIds, filledExp, toBeFilled);
                            finalresults = new List<int>(filledExp);
                        }
                        else
                            finalresults = new List<int>(filledExp);
                    }
                    else
                    {
                        var dd = filledExp.Except(finalresults);
                        filledExp = new List<int>(dd);

                        // As in the nested draw, priority trimming applies only when the new
                        // candidates meet the target; otherwise all of them are added.
                        if (filledExp.Count >= toBeFilled)
                        {
                            filledExp = GetPanelistByPriority(overallPanelistIds, filledExp, toBeFilled);
                        }

                        var uu = finalresults.Union(filledExp);
                        finalresults = new List<int>(uu);
                    }
                }

                // Only the earliest samplesize ids are kept, so earlier rows take precedence when
                // the total overshoots.
                if (finalresults.Count > samplesize)
                {
                    finalresults = finalresults.GetRange(0, samplesize);

                }
                else
                    finalresults = new List<int>(finalresults);

            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }
            return finalresults;
        }
        #endregion
        #region "New Logic"
        /// <summary>
        /// Picks at most maxCount ids from findCommonIds, filling buckets in priority order and
        /// choosing at random within a bucket. Only ids that also appear in overallPanelistIds with
        /// a non-zero PanelistId can be returned.
        /// </summary>
        public List<int> GetPanelistByPriority(List<SamplingPanelists> overallPanelistIds, List<int> findCommonIds, int maxCount)
        {
            List<int> priorityRandomIds = new List<int>();
            try
            {

                // Bucket order is the order in which each priority first appears in the pool, not
                // a numeric sort; priority 0 is then moved to the end. For example, priorities
                // seen as 2, 0, 1 are filled in the order 2, 1, 0.
                var vPriority = overallPanelistIds.Where(Qus => Qus.PanelistId != 0).Select(Qus => Qus.BucketPriority);
                List<int> lstPriority = new List<int>(vPriority);
                lstPriority = lstPriority.Distinct().ToList();
                if (lstPriority.Contains(0))
                {
                    lstPriority.Remove(0);
                    lstPriority.Add(0);
                }

                foreach (int priObj in lstPriority)
                {
                    // Rebuilt on every pass over the priorities; it narrows the pool to the
                    // candidates and then to the current bucket.
                    var vOrdred = overallPanelistIds.Where(Ids => findCommonIds.Contains(Ids.PanelistId)).OrderBy(Ids => Ids.BucketPriority);
                    var vunique = vOrdred.Distinct();
                    var vIds = vunique.Where(Qus => Qus.PanelistId != 0 && Qus.BucketPriority == priObj).Select(Qus => Qus.PanelistId);
                    int countofpriority = vIds.Count();

                    // Once the list holds maxCount ids, the remaining buckets are not visited.
                    if (priorityRandomIds.Count < maxCount)
                    {
                        // Ordering by fresh Guids shuffles the bucket so the pick within a bucket
                        // is random. countofpriority was taken before the shuffle and is
                        // unaffected by it.
                        vIds = vIds.OrderBy(a => Guid.NewGuid());
                        if (countofpriority > maxCount)
                        {
                            int i = 0;
                            foreach (int ds in vIds)
                            {
                                // Here up to maxCount + 1 new ids can be added; the trim after the
                                // loop brings the list back to maxCount.
                                if (i <= maxCount)
                                {
                                    if (!priorityRandomIds.Contains(ds))
                                    {
                                        priorityRandomIds.Add(ds);
                                        i++;
                                    }
                                }
                                else
                                    break;
                            }
                        }
                        else if (countofpriority <= maxCount)
                        {
                            // The shuffled bucket is added whole, skipping ids already present.
                            // This can push the list past maxCount, which the final trim corrects.
                            List<int> list = new List<int>(vIds);
                            if (priorityRandomIds.Count > 0)
                            {
                                if (countofpriority > 0)
                                {
                                    foreach (int ld in list)
                                    {
                                        if (!priorityRandomIds.Contains(ld))
                                        {
                                            priorityRandomIds.Add(ld);
                                        }
                                    }
                                }
                            }
                            else
                                priorityRandomIds = list.GetRange(0, countofpriority);
                        }
                    }
                    else
                        break;
                }
                if (priorityRandomIds != null)
                {
                    // Keeps the earliest added ids, so higher-order buckets win. For example,
                    // maxCount 3 with 2 ids from the first bucket and 5 from the next: the first
                    // bucket adds 2, the next adds 4 more (6 in total), and the trim keeps both
                    // first-bucket ids plus one random id from the next bucket.
                    if (priorityRandomIds.Count > maxCount)
                    {
                        priorityRandomIds = priorityRandomIds.GetRange(0, maxCount);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }

            return priorityRandomIds;
        }

        /// <summary>
        /// Pools the matching panelists of every row, with untrimmed text comparison, into one
        /// candidate set. It applies a single target taken from the Count column and removes
        /// excluded buckets from the caller's list in the same way as
        /// GetPanelistforSingleQusNested.
        /// </summary>
        public List<int> GetPanelistforSingleQus_old(List<QueryOutput> outputList, DataTable quotaTable, int samplesize, List<SamplingPanelists> overallPanelistIds)
        {
            SelectionCriteriaManager criteriaManager = new SelectionCriteriaManager();
            List<int> finalresults = new List<int>();
            try
            {
                List<SamplingPanelists> Excludepanelist = overallPanelistIds.Where(Qus1 => Qus1.PanelistId != 0 && Qus1.IsBucketIncluded == 0).ToList();
                if (Excludepanelist.Count() < overallPanelistIds.Count())
                {
                    overallPanelistIds.RemoveAll(a => Excludepanelist.Exists(w => w.PanelistId == a.PanelistId));
                }

                var vOverallPanelistIds_ = overallPanelistIds.Where(Qus => Qus.PanelistId != 0).Select(Qus => Qus.PanelistId);

                DataColumn identifier = quotaTable.Columns["Count"];
                IEnumerable<int> Alloutputid = null;
                List<int> Alloutputid_ = new List<int>();
                int toBeFilled = 0;
                foreach (DataRow row in quotaTable.Rows)
                {
                    List<ExpressionOutput> Alloutputid1 = new List<ExpressionOutput>();
                    int length = 1;
                    int columns = row.Table.Columns.Count;

                    ExpressionOutput outputexp = new ExpressionOutput();

                    //Find those panelists who have opted for a specific response to a specific question
                    // ... for e.g. panelists who have opted for 'Hi'(row[i]) as response to Question '1. Choose Any' (row.Table.Columns[i].ColumnName)
                    var vPanelistIds = outputList.Where(qus => qus.AnswerText.ToStringSafe() == row[0].ToStringSafe()).Select(qus => qus.PanelistIds).ToList().FirstOrDefault() ?? Enumerable.Empty<int>();

                    if (Alloutputid == null)
                    {
                        Alloutputid = vPanelistIds;
                    }
                    else
                    {
                        Alloutputid = Alloutputid.Concat(vPanelistIds);
                    }
                    // Overwritten on every row, so the target used for the whole pooled set is the
                    // last row's Count.
                    toBeFilled = row[identifier].ToIntSafe();
                }

                var vCommonIds = Alloutputid.Intersect(vOverallPanelistIds_);
                Alloutputid_ = new List<int>(vCommonIds);

                if (finalresults.Count == 0)
                {
                    if (Alloutputid_.Count >= toBeFilled)
                    {
                        Alloutputid_ = GetPanelistByPriority(overallPanelistIds, Alloutputid_, toBeFilled);
                        finalresults = new List<int>(Alloutputid_);
                    }
                    else
                        finalresults = new List<int>(Alloutputid_);
                }
                else
                {
                    var dd = Alloutputid_.Except(finalresults);
                    Alloutputid_ = new List<int>(dd);

                    if (Alloutputid_.Count >= toBeFilled)
                    {
                        Alloutputid_ = GetPanelistByPriority(overallPanelistIds, Alloutputid_, toBeFilled);
                    }
                    var uu = finalresults.Union(Alloutputid_);
                    finalresults = new List<int>(uu);
                }

                // The pooled draw is capped at samplesize by keeping the earliest ids.
                if (finalresults.Count > samplesize)
                {
                    finalresults = finalresults.GetRange(0, samplesize);
                }
                else
                    finalresults = new List<int>(finalresults);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }
            return finalresults;
        }

        /// <summary>
        /// Per-row single-question draw reading targets from the Count column. Cell text is
        /// compared to answer text without trimming, and the pool is not filtered by bucket
        /// inclusion. Exceptions are rethrown without being logged.
        /// </summary>
        public List<int> GetPanelistforSingleQus(List<QueryOutput> outputList, DataTable quotaTable, int samplesize, List<SamplingPanelists> overallPanelistIds)
        {
            SelectionCriteriaManager criteriaManager = new SelectionCriteriaManager();
            List<int> finalresults = new List<int>();
            try
            {
                var vOverallPanelistIds = overallPanelistIds.Where(Qus => Qus.PanelistId != 0).Select(Qus => Qus.PanelistId);

                DataColumn identifier = quotaTable.Columns["Count"];
                int toBeFilled = 0;
                foreach (DataRow row in quotaTable.Rows)
                {
                    List<ExpressionOutput> Alloutputid1 = new List<ExpressionOutput>();
                    int length = 1;
                    int columns = row.Table.Columns.Count;
                    ExpressionOutput outputexp = new ExpressionOutput();
                    //Find those panelists who have opted for a specific response to a specific question
                    // ... for e.g. panelists who have opted for 'Hi'(row[i]) as response to Question '1. Choose Any' (row.Table.Columns[i].ColumnName)
                    var vPanelistIds = outputList.Where(qus => qus.AnswerText.ToStringSafe() == row[0].ToStringSafe()).Select(qus => qus.PanelistIds).ToList().FirstOrDefault() ?? Enumerable.Empty<int>();
                    // Candidates are the row's answering panelists that are in the pool with a
                    // non-zero id; no match gives an empty set.
                    var vCommonIds = vPanelistIds.Intersect(vOverallPanelistIds);

                    // Each row's own Count is its target, unlike the pooled version, where only
                    // the last row's value counts.
                    toBeFilled = row[identifier].ToIntSafe();

                    List<int> filledExp = new List<int>(vCommonIds);

                    if (finalresults.Count == 0)
                    {
                        if (filledExp.Count >= toBeFilled)
                        {
                            filledExp = GetPanelistByPriority(overallPanelistIds, filledExp, toBeFilled);
                            finalresults = new List<int>(filledExp);
                        }
                        else
                            finalresults = new List<int>(filledExp);
                    }
                    else
                    {
                        // Panelists drawn by earlier rows are removed first, so overlapping
                        // answers do not let one panelist fill two rows.
                        var dd = filledExp.Except(finalresults);
                        filledExp = new List<int>(dd);

                        if (filledExp.Count >= toBeFilled)
                        {
                            filledExp = GetPanelistByPriority(overallPanelistIds, filledExp, toBeFilled);
                        }
                        var uu = finalresults.Union(filledExp);
                        finalresults = new List<int>(uu);
                    }
                }

                // The samplesize cap is applied once after all rows, keeping the earliest picks.
                if (finalresults.Count > samplesize)
                {
                    finalresults = finalresults.GetRange(0, samplesize);
                }
                else
                    finalresults = new List<int>(finalresults);
            }
            catch (Exception)
            {
                throw;
            }
            return finalresults;
        }

        #endregion
    }
}
