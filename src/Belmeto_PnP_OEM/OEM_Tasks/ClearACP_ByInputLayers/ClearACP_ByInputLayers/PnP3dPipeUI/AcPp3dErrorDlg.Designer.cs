partial class AcPp3dErrorDlg
{
    private void InitializeComponent()
    {
        throw new System.NotImplementedException();
    }
}
