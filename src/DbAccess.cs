using UnityEngine;

/// <summary>
/// Holds the CREATE TABLE statements for the local player store; OpenDB, CheckTables and
/// CloseSqlConnection have empty bodies, so calling them changes nothing.
/// </summary>
public class DbAccess
{

    //用户数据数据库
    string appDBPath = string.Empty;

    //内购 数据表
    //itype 类型 iNumber 数量
    string tbl_user_pay_log = "CREATE TABLE [tbl_user_pay_log] ([itype] INT, [iNumber] FLOAT);";
    // 章节信息
    //星星数 iscore 当前分数
    string tbl_user_level_info = "CREATE TABLE [tbl_user_level_info] (  [ikey] INT,   [fstar] FLOAT,   [fscore] FLOAT);";
    //基础信息
    //igold 金币 ipower 体力  skill_spoon 汤匙 skill_dropper 滴管 skill_brush 画笔
    string tbl_user_basic_info = "CREATE TABLE [tbl_user_basic_info] (  [igold] INT DEFAULT 0,  [ipower] INT DEFAULT 0 ,  [skill_spoon] INT DEFAULT 0 ,  [skill_dropper] INT DEFAULT 0 ,  [skill_brush] INT DEFAULT 0 );";
    //扩展字段  用于其他说明 key名字  svalue 具体数值
    string tbl_who_info = "CREATE TABLE [tbl_who_info] (  [s_key] VARCHAR(200),   [s_value] VARCHAR(200));";




    //推送记录
    //p_time 发送时间  s_time 显示的文本时间  s_time_s 显示的文本秒数  p_id 推送的类型
    string tbl_push = "CREATE TABLE [tbl_push] ( [p_time] INT64,  [p_id] INT,  [s_time] VARCHAR,  [s_time_s] VARCHAR);";

    public DbAccess()
    {
      
    }

    static bool iCheckLoad = true;
    public void OpenDB(string connectionString)
    {
    }



    public void CheckTables()
    {
    }

    public void CloseSqlConnection()
    {
    }


		/// <summary>
		/// Returns false for every tblName, so callers always see the table as missing.
		/// </summary>
		public bool TableIsExist(string tblName)
		{
			bool flag = false;
			return flag;
		}

}
