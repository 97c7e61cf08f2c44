using Microsoft.AspNetCore.Components;

namespace BeldeBex.Client.Pages
{
    [Route("/")]
    public partial class Home : ComponentBase
    {

    }
}
