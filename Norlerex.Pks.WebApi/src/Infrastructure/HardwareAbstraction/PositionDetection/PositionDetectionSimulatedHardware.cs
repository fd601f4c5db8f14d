/*
 * Stands in for the position hardware by generating a synthetic position once per second and
 * publishing it the same way as the real detector. X starts at 0 and Y at 2047. Both step up by
 * one each pass and wrap to 0 on reaching 4095, while Z stays at 3. Every generated position is
 * published and forwarded, with no change threshold.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;
using Norlerex.Pks.WebApi.EventHub.HardwareEvents;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PositionDetection
{
    public class PositionDetectionSimulatedHardware : IPositionDetection
    {
        private readonly PositionChangedEventHub PositionChangedEventHub;
        private readonly IAsyncEventPublisher AsyncEventPublisher;
        public WorldPosition CurrentPosition { get; private set; } = new WorldPosition();

        public PositionDetectionSimulatedHardware(PositionChangedEventHub positionChangedEventHub,
                                                  IAsyncEventPublisher asyncEventPublisher)
        {
            PositionChangedEventHub = positionChangedEventHub;
            AsyncEventPublisher = asyncEventPublisher;
        }
        
        public  void Start()
        {
           Task.Factory.StartNew(async () =>
           {
               var x = 0;
               var y = 2047;
               
               while (true)
               {
                   try
                   {
                       var newPosition = new WorldPosition { X = x, Y = y, Z = 3 };
                       
                       CurrentPosition = newPosition;

                       await AsyncEventPublisher.Publish(new NewPosition
                       {
                           WorldPosition = newPosition
                       });
                       
                       PositionChangedEventHub.HandleEvent(newPosition);
                       
                       x= x + 1;
                       
                       // Example: x goes from 4094 to 4095, which is reset to 0, so x never keeps
                       // the value 4095.
                       if (x>=4095)
                           x = 0;
                       
                       y = y + 1;

                       if (y >= 4095)
                           y = 0;

                       // The delay is inside the try block, so an exception thrown before it skips
                       // the wait and the loop runs again at once.
                       await Task.Delay(1000);
                   }
                   catch (Exception)
                   {
                   }
               }
           });
           
        }
    }
}
