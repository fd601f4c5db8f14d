/*
 * Declares one GET under /systemoverview/systemstate that returns system state items as a list.
 * The method has no ApiPath of its own.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.SystemState.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.SystemState
{
    [ApiPath("/systemoverview/systemstate")]
    public interface ISystemStateService
    {
        [ApiMethod(ApiMethod.Get)]
        Task<List<SystemStateItem>> LoadSystemStateList();
    }
}
