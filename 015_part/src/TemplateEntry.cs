// A configuration entry of the template, and the handler that keeps the entries in its primary and
// secondary maps. Module1 reaches their members by byte offsets, so they carry no fields.
internal struct TemplateEntry { }

internal struct TemplateEntryHandler { }
