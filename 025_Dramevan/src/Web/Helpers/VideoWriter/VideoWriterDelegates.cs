/*
 * Callbacks for video writing: deliver a sample with stream, offsets and sizes; finish with
 * parameter sets; report a secondary; start a sequence.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dramevan.Storage;

namespace Dramevan.Web.Helpers.VideoWriter
{
	public delegate void DeliverSampleHandler(Sample sample, FileStream fs, List<long> offsets, List<int> sizes);

	public delegate void DoneHandler(List<byte[]> sequenceParameters, List<byte[]> pictureParameters);

	public delegate void GetVideoSecondaryHandler(Guid secondary, byte[] privateData);

	public delegate void StartSequenceHandler();
}
