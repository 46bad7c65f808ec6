/*
 * Thin layer over dbopDAL for project closure data: the insert and lookup methods forward their
 * arguments to the dbopDAL methods of the same name, and the two detail methods build stored
 * procedure commands keyed by project id and run them through dbopDAL.GetDataTable. Each method
 * creates its own dbopDAL, so calls share no state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using PMSLIB;
using PMSDAL;
using PMSBL;

public class opBAL
{
    public opBAL()
	{
	}
    public int insertclosure(int Pid, string Invnum, DateTime InvDate, double Invamt, string InvCurr, int completes, double LOI, string notes,double Tcost, string TCurr, double Pcost,string PCurr,double Hcost,string HCurr, double Dcost,string DCurr, double Ocost,string OCurr, int created, DateTime cdate)
    {
        int closureid = 0;
        dbopDAL dbop = new dbopDAL();
        
                // Errors are logged and then rethrown, so the caller still sees the exception;
                // getClosureid does the same, while insertVcost rethrows without logging.
                try
                {closureid = dbop.insertclosure(Pid, Invnum, InvDate, Invamt, InvCurr, completes, LOI, notes,Tcost,TCurr,Pcost,PCurr,Hcost,HCurr,Dcost,DCurr,Ocost,OCurr, created, cdate);}
                catch (Exception ex) { ExceptionLogger.Log(ex); throw; }
                finally 
                {
                        dbop = null;
                }

        return closureid;
    }
    public int insertVcost(int PCid, int Pid, int Vid, double CPI, string CPIcurr, int Completes,double cost, int created, DateTime cdate)
    {
        int Vid1 = 0;
        dbopDAL dbop = new dbopDAL();

        try { Vid1 = dbop.insertVcost(PCid, Pid, Vid, CPI, CPIcurr, Completes,cost, created, cdate); }
        catch { throw; }
        finally
        {
            dbop = null;
        }

        return Vid1;
    }
    public int getClosureid(string Invnumber)
    {
        int closureid = 0;
        dbopDAL dbop = new dbopDAL();
        try { closureid = dbop.getClosureid(Invnumber); }
        catch (Exception ex) { ExceptionLogger.Log(ex); throw; }
        finally
        {
            dbop = null;
        }
        return closureid;
    }
    public DataTable ProjectClosuredetails(int Projectid)
    {
        DataTable dtproject = new DataTable();
        SqlParameter[] param = new SqlParameter[]{
        new SqlParameter("@Projectid",Projectid)
        };

        // Neither this method nor Vendorcostdetails catches anything, so database errors pass
        // straight to the caller, and the table returned is whatever GetDataTable yields,
        // replacing the empty one created first.
        SqlCommand cmd = new SqlCommand("dbo.SpgetProjectclosuredetails");
        cmd.CommandType = System.Data.CommandType.StoredProcedure;
        cmd.Parameters.AddRange(param);
        dbopDAL objg = new dbopDAL();
        dtproject = objg.GetDataTable(cmd);

        return dtproject;
    }
    public DataTable Vendorcostdetails(int Projectid)
    {
        DataTable dtproject = new DataTable();
        SqlParameter[] param = new SqlParameter[]{
        new SqlParameter("@Projectid",Projectid)
        };

        // Same shape as ProjectClosuredetails; only the procedure name differs.
        SqlCommand cmd = new SqlCommand("dbo.SpgetVendorcostdetails");
        cmd.CommandType = System.Data.CommandType.StoredProcedure;
        cmd.Parameters.AddRange(param);
        dbopDAL objg = new dbopDAL();
        dtproject = objg.GetDataTable(cmd);

        return dtproject;
    }
}
