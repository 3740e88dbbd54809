namespace Eco.ModelLayer { }
