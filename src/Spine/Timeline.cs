/*
 * Spine contract that applies a timeline to a skeleton between lastTime and time, collecting the
 * events that fire.
 */
using System.Collections.Generic;

namespace Spine {
	public interface Timeline {
		void Apply (Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha);
	}
}
