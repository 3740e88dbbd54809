/*
 * Message texts for building and evolving a database schema. Only sSchemaGenerationAborted takes
 * an argument, {0}; the missing-mapping texts for evolve and for schema creation take none.
 */
namespace BoldDBConst.Units {
	
	public class BoldDBConst {

		public const string sGenerateDatabaseSchema = "Generate Database Schema";
		public const string sSchemaGenerationAborted = "Generation of Database Schema Aborted ({0})";
		public const string sCannotEvolve_NoOldMapping = "Can't perform EvolveDB because the OldMappingProvider does not provide a mapping";
		public const string sCannotEvolve_NoNewMapping = "Can't perform EvolveDB because the NewMappingProvider does not provide a mapping";
		
		public const string sCannotCreateSchema_NoNewMapping = "Can't perform schema generation because the NewMappingProvider does not provide a mapping";
		
	}
}
