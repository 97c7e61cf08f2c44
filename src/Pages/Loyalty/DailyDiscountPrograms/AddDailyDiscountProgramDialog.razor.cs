namespace BeldeBex.Client.Pages.Loyalty.DailyDiscountPrograms;

public partial class AddDailyDiscountProgramDialog
{
}
