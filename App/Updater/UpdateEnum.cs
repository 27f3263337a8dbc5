#region Using


#endregion

namespace App.Updater
{
    /// <summary>
    /// 連線方式
    /// </summary>
    public enum Level
    {
        /// <summary>
        /// TTL
        /// </summary>
        TTL,

        /// <summary>
        /// RS232
        /// </summary>
        RS232
    }

    /// <summary>
    /// 裝置型別
    /// </summary>
    public enum DeviceType
    {
        /// <summary>
        /// 全自動
        /// </summary>
        DRADETO,

        /// <summary>
        /// 半自動
        /// </summary>
        UTC,

        /// <summary>
        /// 熱縮
        /// </summary>
        SYLAVIO
    }

    /// <summary>
    /// 檔案選項模式
    /// </summary>
    public enum FileOptionMode
    {
        /// <summary>
        /// Implicit values run 0 to 4, then 11 and 12. Inserting a member before
        /// CopyFileRelativePath shifts only the implicit ones.
        /// </summary>
        None,

        /// <summary>
        /// 複製檔案
        /// </summary>
        CopyFile,

        /// <summary>
        /// 複製資料夾(刪除表格中的後一併複製)
        /// </summary>
        CopyDirectory,

        /// <summary>
        /// 刪除檔案
        /// </summary>
        DeleteFile,

        /// <summary>
        /// 刪除資料夾
        /// </summary>
        DeleteDirectory,

        /// <summary>
        /// 複製檔案以相對位置
        /// </summary>
        CopyFileRelativePath = 11,

        /// <summary>
        /// 複製資料夾(刪除表格中的後一併複製)以相對位置
        /// </summary>
        CopyDirectoryRelativePath
    }

    /// <summary>
    /// 更新結果
    /// </summary>
    public enum UpdateResult
    {
        /// <summary>
        /// As value 0, None is what an unassigned result reads as, distinct from Fail.
        /// </summary>
        None,

        Fail,

        Success
    }
}
