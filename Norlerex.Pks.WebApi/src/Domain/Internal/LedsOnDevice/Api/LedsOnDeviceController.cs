/*
 * Exposes five bodiless POST endpoints that each call one ILedsOnDevice operation to set or clear
 * the ready, IO or NIO state. Each action returns 200 with the value true when the call finishes.
 * An HttpRequestException thrown by the device call is turned into a 400 whose body comes from
 * InvalidRequest.IsInvalid with the exception message. Any other exception is not caught here and
 * leaves the action unhandled.
 */
using System.Net.Http;

using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.LedsOnDevice;
using Norlerex.Pks.WebApi.Infrastructure.Validation;

using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.WebApi.Domain.Internal.LedsOnDevice.Api
{
    [ApiController]
    [Route("/api/v1.0/internal/ledsondevice")]
    public sealed class LedsOnDeviceController : ControllerBase
    {
        /// <summary>
        /// This is the only collaborator, and every action forwards to exactly one of its methods.
        /// </summary>
        private readonly ILedsOnDevice LedsOnDevice;

        public LedsOnDeviceController(ILedsOnDevice ledsOnDevice)
        {
            LedsOnDevice = ledsOnDevice;
        }

        /// <summary>
        /// Action routes that start with "/" are absolute in ASP.NET Core, so the class-level route
        /// is not added in front of them; each full path is written out here and in the actions
        /// below.
        /// </summary>
        [HttpPost]
        [Route("/api/v1.0/internal/ledsondevice/setready")]
        public IActionResult SetReady()
        {
            try
            {
                LedsOnDevice.SetReady();
                return Ok(true);
            }
            catch (HttpRequestException e)
            {
                // Only HttpRequestException is mapped to 400, and the other four actions repeat
                // this same pattern.
                return BadRequest(InvalidRequest.IsInvalid(e.Message));
            }
        }

        [HttpPost]
        [Route("/api/v1.0/internal/ledsondevice/removeready")]
        public IActionResult RemoveReady()
        {
            try
            {
                LedsOnDevice.RemoveReady();
                return Ok(true);
            }
            catch (HttpRequestException e)
            {
                return BadRequest(InvalidRequest.IsInvalid(e.Message));
            }
        }

        [HttpPost]
        [Route("/api/v1.0/internal/ledsondevice/setio")]
        public IActionResult SetIo()
        {
            try
            {
                LedsOnDevice.SetIo();
                return Ok(true);
            }
            catch (HttpRequestException e)
            {
                return BadRequest(InvalidRequest.IsInvalid(e.Message));
            }
        }

        [HttpPost]
        [Route("/api/v1.0/internal/ledsondevice/setnio")]
        public IActionResult SetNio()
        {
            try
            {
                LedsOnDevice.SetNio();
                return Ok(true);
            }
            catch (HttpRequestException e)
            {
                return BadRequest(InvalidRequest.IsInvalid(e.Message));
            }
        }

        [HttpPost]
        [Route("/api/v1.0/internal/ledsondevice/removeioandnio")]
        public IActionResult RemoveIoAndNio()
        {
            try
            {
                LedsOnDevice.RemoveIoAndNio();
                return Ok(true);
            }
            catch (HttpRequestException e)
            {
                return BadRequest(InvalidRequest.IsInvalid(e.Message));
            }
        }
    }
}
