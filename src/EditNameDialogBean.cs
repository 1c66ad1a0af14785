/// <summary>
/// 修改排行榜名字的对话框
/// </summary>
public class EditNameDialogBean : DialogBean
{
    public UILabel __rankname;
}
