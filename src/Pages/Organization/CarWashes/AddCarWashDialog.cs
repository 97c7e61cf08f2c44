using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using MudBlazor;
using BeldeBex.Common.Dto;
using System.Net.Http;
using System.Net.Http.Json;

namespace BeldeBex.Client.Pages.Organization.CarWashes;

public partial class AddCarWashDialog : AddCarWashDialogModel
{ 
}
