namespace Common.Mvvm.Base.Interface
{
    /// <summary>
    /// 数据分页接
    /// </summary>
    public interface IDataPager
    {
        /// <summary>
        /// 总记录数
        /// </summary>
        int TotalCount { get; set; }
        /// <summary>
        /// 一页包含的记录数
        /// </summary>
        int PageSize { get; set; }
        /// <summary>
        /// 当前页
        /// </summary>
        int PageIndex { get; set; }
        /// <summary>
        /// 总页数
        /// </summary>
        int PageCount { get; set; }
        /// <summary>
        /// 跳到首页
        /// </summary>
        void GoHomePage();
        /// <summary>
        /// 跳到上一页
        /// </summary>
        void GoOnPage();
        /// <summary>
        /// 跳到下一页
        /// </summary>
        void GoNextPage();
        /// <summary>
        /// 跳到末页
        /// </summary>
        void GoEndPage();

        /// <summary>
        /// 获取需要显示的数据集
        /// </summary>
        void GetPageData(int pageIndex);
    }
}
