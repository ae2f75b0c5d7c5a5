using Britevex.Diagnostic.Schema.Params_Results;
using Britevex.Diagnostic.Storage.Repository.Scheduler;
using System;
using System.Linq;

namespace Britevex.Diagnostic.Core.Scheduler
{
    /// <summary>
    /// Horarios de un producto en la base local: por cada día (1 lunes a 7 domingo) uno de
    /// búsqueda (Action 1) y uno de instalación (Action 2) de actualizaciones.
    /// </summary>
    public class SchedulerManager
    {
        /// <summary>
        /// Un producto sin horarios guardados recibe los catorce, inactivos y sin hora.
        /// </summary>
        public GetSchedulerResult GetScheduler(Guid system)
        {
            GetSchedulerResult result = new GetSchedulerResult();

            using (SchedulerRepository repository = new SchedulerRepository())
            {
                result.Scheduler.AddRange(repository.Where(x => x.SystemId == system).OrderBy(x => x.Action).ThenBy(x => x.Day));
            }

            if (result.Scheduler.Count == 0)
            {
                for (int action = 1; action <= 2; action++)
                {
                    for (int day = 1; day <= 7; day++)
                    {
                        result.Scheduler.Add(new Schema.Entities.Scheduler { ID = Guid.NewGuid(), Action = action, Day = day, Hour = string.Empty, SystemId = system, Timestamp = DateTime.Now });
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Reemplaza los horarios guardados de los productos que trae scheduler.
        /// </summary>
        public void Save(GetSchedulerResult scheduler)
        {
            using (SchedulerRepository repository = new SchedulerRepository())
            {
                foreach (Guid system in scheduler.Scheduler.Select(x => x.SystemId).Distinct())
                {
                    repository.Delete(repository.Where(x => x.SystemId == system));
                }
                repository.Create(scheduler.Scheduler);
            }
        }
    }
}
